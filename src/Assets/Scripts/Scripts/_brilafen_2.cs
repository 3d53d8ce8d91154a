/*
 * Mannequin enemy that wanders random NavMesh points, switches to chasing once it sees the
 * player's camera, and drives the player's mirror light based on whether the player is facing it.
 * Update does all three in order each frame: the mirror light, then the sight check, then the
 * movement state. Player contact reports a death to GameManager, and no death is reported when
 * GameManager is missing. player, player_eyes and playerMirrorlight come from the inspector.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.AI;

public class _brilafen_2 : MonoBehaviour
{
    [SerializeField] GameObject player;
    [SerializeField] GameObject player_eyes;
    public Light playerMirrorlight;
    
    
    private MirrorReflection mirrorReflection;
    
    public NavMeshAgent agent;

    public Light rEye, lEye;
    
    private float chasingSpeed = 4f;
    private float NormalSpeed = 2f;
    private float maxDistance = 20f;


    public float range;
    public Transform centrePoint;


    private float waitCounter_2;
    private float waitTime_2 = 10f;
    
    private enemy enemyState;

    private void Awake()
    {
        enemyState = enemy.patrolling;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Update toggles this component, so it must sit on the same object as playerMirrorlight.
        mirrorReflection = playerMirrorlight.GetComponent<MirrorReflection>();
    }

    // Update is called once per frame
    void Update()
    {

        // check if player sight toward monster && distance to monster is less than the max distance
        if (Vector3.Dot(player.transform.forward, transform.position - player.transform.position) >= 0 )
        {
            // if player distance under the max distance enable and assign lightning to the mirror
            // and show the partial of mannequin force
            if (Vector3.Distance(player.transform.position, transform.position) < maxDistance )
            {
                // Uses an unnormalised dot, so any facing within 90 degrees counts. Within 20
                // units the light is set to 4 and MirrorReflection is enabled.
                playerMirrorlight.intensity = 4;
                mirrorReflection.enabled = true;
            } 
            // if the player distance to monster exceeds the max distance then unable the mirror light intensity
            // and unable the partial of mannequin force
            else
            {
                playerMirrorlight.intensity = 0;
                mirrorReflection.enabled = false;
            }
        }
        else
        {
            // When the player faces away, only the light goes dark; MirrorReflection keeps
            // whatever state it last had.
            playerMirrorlight.intensity = 0;
        }
        
        

        //By using RayCast 
        if(Vector3.Dot(transform.forward, player.transform.position - transform.position) >= 0)
        {
            // Seeing the camera only ever sets chasing here. A miss leaves the state unchanged, so
            // a chase ends only through the distance test below.
            if (Physics.Raycast(transform.position, player_eyes.transform.position - transform.position, out RaycastHit hit, maxDistance))
            {
                Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * maxDistance, Color.green);
                if(hit.collider.gameObject.name == "Main Camera")
                {
                    Debug.DrawRay (transform.position, transform.TransformDirection(Vector3.forward) * maxDistance, Color.red);
                    enemyState = enemy.chasing;
                    
                }

            }

            

        }
        
        else
        {
            // Also darkens the mirror light whenever the monster faces away from the player,
            // overriding the value set above.
            playerMirrorlight.intensity = 0;
        }


        switch(enemyState)
        {
            case enemy.patrolling:
                // Patrol moves at speed 1, and a new random destination is set only after the
                // agent reaches the current one.
                agent.speed = 1;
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
                // With maxDistance 20, a player more than 20 units away ends the chase on this
                // frame, after the agent has already been sent toward the player's position.
                if(Vector3.Distance(transform.position, player.transform.position) > maxDistance)
                {
                    enemyState = enemy.patrolling;

                }
                break;
                
        }
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player")) {
            Debug.Log("Player dead");
            if (GameManager.instance == null )
            {
                Debug.LogError("No game manager ");
                return;
            }

            GameManager.instance.Die((int)GameManager.CauseOfDeath.DEFAULT);
        }
    }

    
    bool RandomPoint(Vector3 center, float range, out Vector3 result)
    {
        Vector3 randomPoint = center + UnityEngine.Random.insideUnitSphere * range;
        if (NavMesh.SamplePosition(randomPoint, out NavMeshHit hit, 1.0f, NavMesh.AllAreas))
        {
            result = hit.position;
            return true;
        }
        
        
        result = Vector3.zero;
        return false;
    }
    
    public enum enemy { patrolling, chasing};
}
