/*
 * Releases a ragdoll when a Player3D or a collider tagged Player Hand touches it, then runs the
 * credits. On contact every listed body drops its constraints and kinematic state. Each frame
 * after that the credits object slides from startPoint to endPoint over moveTime, and applause and
 * the end song start once applauseTime has passed.
 */
using UnityEngine;

public class Ragdoll : MonoBehaviour
{
    public Rigidbody[] rigidbodies;
    public Rigidbody face;
    public Transform creditsObject;

    public bool credits;
    public float count;
    public Vector3 startPoint;
    public Vector3 endPoint;
    public float moveTime;

    public GameObject applause;
    public float applauseTime;
    bool clapped;

    public AudioSource endSong;

    void OnTriggerEnter(Collider other)
    {
        if(other.GetComponentInParent<Player3D>() || other.tag == "Player Hand")
        {
            credits = true;
            Debug.Log("Yes");
            for(int i = 0;i < rigidbodies.Length;i++)
            {
                rigidbodies[i].constraints = RigidbodyConstraints.None;
                rigidbodies[i].isKinematic = false;
                
            }
            face.isKinematic = false;
        }
    }

    public void Update()
    {
        if (credits)
        {
            // Lerp clamps t to 1, so the credits stop at endPoint once count passes moveTime.
            creditsObject.position = Vector3.Lerp(startPoint, endPoint, count / moveTime);
            if (!clapped && count >= applauseTime)
            {
                endSong.Play();
                applause.SetActive(true);

                clapped = true;
            }

            count += Time.deltaTime;
        }
    }
}
