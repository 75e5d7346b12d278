/*
 * Sends a NavMesh agent away along world +X when a Player3D comes close, finding that player
 * itself once one exists in the scene.
 */
using UnityEngine;
using UnityEngine.AI;
using Cinemachine;

public class AgentController : MonoBehaviour
{
    public NavMeshAgent agent;
    public Transform player;

    public float goalDistance = 5;
    public float triggerDistance = 3;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
        if(player == null)
        {
            if (FindObjectOfType<Player3D>())
            {
                player = FindObjectOfType<Player3D>().transform;
            }
        }

        if (player == null)
            return;

        // The goal is recomputed each frame from the current position, so while the player stays
        // within triggerDistance the target keeps sliding goalDistance ahead.
        if (Vector3.Distance(transform.position, player.position) < triggerDistance)
        {
            Vector3 goal = transform.position + Vector3.right * goalDistance;
            agent.SetDestination(goal);
        }
    }
}
