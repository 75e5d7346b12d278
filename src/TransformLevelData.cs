/*
 * Stores an object's position and rotation in GameMaster's level data so it returns to where it
 * was left when an area is re-entered. On Start it reads seven floats keyed by dataTag, using the
 * current transform for any missing key, and applies them. On the next area change it writes the
 * current values and unsubscribes. Each object needs its own dataTag, or objects read and write
 * the same keys.
 */
using UnityEngine;

public class TransformLevelData : MonoBehaviour
{
    public string dataTag;

    public void Start()
    {
        GameMaster.OnAreaChange += SaveTransform;
        // A non-kinematic body is made kinematic for the move and then restored; a kinematic body
        // is moved directly.
        if (GetComponent<Rigidbody>())
        {
            var ribod = GetComponent<Rigidbody>();
            if (!ribod.isKinematic)
            {
                ribod.isKinematic = true;
                GetPosition();
                ribod.isKinematic = false;
            }
            else
            {
                GetPosition();
            }
        }
        else
        {
            GetPosition();
        }
        Debug.Log("Got " + gameObject.name + " postition and rotation");
    }

    private void GetPosition()
    {
        Vector3 position;
        // The current transform is the default, so the first visit records the scene's own
        // placement, e.g. x 3.5 is stored and returned as 3.5.
        position.x = GameMaster.instance.ldc.GetFloat(dataTag + "-position-x", transform.position.x);
        position.y = GameMaster.instance.ldc.GetFloat(dataTag + "-position-y", transform.position.y);
        position.z = GameMaster.instance.ldc.GetFloat(dataTag + "-position-z", transform.position.z);

        // The four quaternion components are stored raw, not as Euler angles.
        Quaternion rotation;
        rotation.x = GameMaster.instance.ldc.GetFloat(dataTag + "-rotation-x", transform.rotation.x);
        rotation.y = GameMaster.instance.ldc.GetFloat(dataTag + "-rotation-y", transform.rotation.y);
        rotation.z = GameMaster.instance.ldc.GetFloat(dataTag + "-rotation-z", transform.rotation.z);
        rotation.w = GameMaster.instance.ldc.GetFloat(dataTag + "-rotation-w", transform.rotation.w);

        transform.position = position;
        transform.rotation = rotation;
    }

    public void SaveTransform()
    {
        // Unity's == treats a destroyed object as null, so a subscription left by one returns
        // before touching the transform.
        if(this==null)
            return;
        GameMaster.instance.ldc.SetFloat(dataTag + "-position-x", transform.position.x);
        GameMaster.instance.ldc.SetFloat(dataTag + "-position-y", transform.position.y);
        GameMaster.instance.ldc.SetFloat(dataTag + "-position-z", transform.position.z);

        GameMaster.instance.ldc.SetFloat(dataTag + "-rotation-x", transform.rotation.x);
        GameMaster.instance.ldc.SetFloat(dataTag + "-rotation-y", transform.rotation.y);
        GameMaster.instance.ldc.SetFloat(dataTag + "-rotation-z", transform.rotation.z);
        GameMaster.instance.ldc.SetFloat(dataTag + "-rotation-w", transform.rotation.w);
        Debug.Log("saved " + gameObject.name + " postition and rotation");
        // Unsubscribing after the write gives one save per area visit; the next scene's Start
        // subscribes again.
        GameMaster.OnAreaChange -= SaveTransform;
    }
}
