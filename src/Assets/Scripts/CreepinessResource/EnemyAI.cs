/*
 * Drives a NavMesh agent that wanders to random points around centrePoint and starts chasing when
 * a raycast from its body toward the player's camera object first hits an object named "Main
 * Camera". Each frame Update runs the sight check first and then acts on enemyState. In the patrol
 * state it picks a new destination once the agent has arrived, and in the chase state it retargets
 * the player every frame. Touching a Player-tagged collider reloads the active scene by name.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class EnemyAI : MonoBehaviour
{
    private int xyz;
    [SerializeField] private NavMeshAgent agent;
    
    public Transform[] waypoints;
    int currentWaypointIndex;
    
    Transform wp;
    private float waitCounter;
    private bool waiting;
    private float chasingSpeed = 7f;
    private float NormalSpeed = 3.5f;
    [SerializeField] GameObject player;
    [SerializeField] CinemachineVirtualCamera player_eyes;
    private float maxDistance = 20f;
    
    private float waitTime = 1f;
    float distance;
    public float range;
    public Transform centrePoint;


    private float waitCounter_2;
    private float waitTime_2 = 10f;
    enemy enemyState = enemy.patrolling;

    

    // Update is called once per frame
    void Update()
    {
        // By using RayCast 
        if(Vector3.Dot(transform.forward, player.transform.position - transform.position) >= 0)
        {
            // Only reached when the player lies in the enemy's front half-space, where the dot of
            // forward and the unnormalised offset is zero or more. The ray is aimed at the eyes
            // camera and stops at maxDistance, so sight beyond 20 units is never detected.
            if(Physics.Raycast(transform.position, player_eyes.transform.position - transform.position, out RaycastHit hit, maxDistance))
            {
                Debug.DrawRay (transform.position, player_eyes.transform.position - transform.position, Color.red);
                if(hit.collider.gameObject.name == "Main Camera")
                {
                    Debug.Log("catch youuuuuuuuuuuuuuuuuuu");
                    // Sight only ever starts a chase. Nothing in this check resets the state to
                    // patrolling, so that is left to the distance test in the chasing case.
                    enemyState = enemy.chasing;
                    
                }
                else
                {
                    Debug.Log("can't see you");
                    
                }

            }

            

        }

        switch(enemyState)
        {
            case enemy.patrolling:
                agent.speed = NormalSpeed;
                if(agent.remainingDistance <= agent.stoppingDistance)
                {
                    if(RandomPoint(centrePoint.position, range, out Vector3 point))
                    {
                        Debug.DrawRay(point, Vector3.up, Color.white, 1.0f);
                        agent.SetDestination(point);

                    }
                }
                break;
                
            case enemy.chasing:
                
                agent.speed = chasingSpeed;
                agent.SetDestination(player.transform.position);
                distance = Vector3.Distance(transform.position, player.transform.position);
                // range is both the patrol radius and the give-up distance: with range 15, the
                // chase ends once the player is more than 15 units away.
                if(distance > range)
                {
                    enemyState = enemy.patrolling;

                }
                break;
                
        }
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player")) {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }


    bool RandomPoint(Vector3 center, float range, out Vector3 result)
    {
        var randomPoint = center + Random.insideUnitSphere * range;
        if (NavMesh.SamplePosition(randomPoint, out var hit, 1.0f, NavMesh.AllAreas))
        {
            result = hit.position;
            return true;
        }

        result = Vector3.zero;
        return false;
    }

    public enum enemy { patrolling, chasing, searching};
}
