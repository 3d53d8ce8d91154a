using Cinemachine;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Key mannequin. It chases when it sees the player ahead, or when the player crouches behind it.
/// PickupKey destroys it through the static instance.
/// </summary>
public class KeyMannequin : MonoBehaviour
{
    private float chasingSpeed = 3f;
    private float NormalSpeed = 2f;
    private float maxDistance = 20f;
    
    public NavMeshAgent agent;
    
    private GameObject player;
    private PlayerManager playerManager;
    private playerController controller;
    
    GameObject player_eyes;
    
    public float range;
    
    public Transform centrePoint;
    
    private AudioSource audioSource;
    
    private enemy enemyState;
    
    public static KeyMannequin instance;
    
    void Awake()
    {
        enemyState = enemy.patrolling;
           
        // The first instance to run Awake keeps the static reference.
        if(instance == null)
        {
            instance = this;
        }

        audioSource = GetComponent<AudioSource>();
    }
    
    // Start is called before the first frame update
    void Start()
    {
        // PlayerManager.instance must exist before this Start runs, with playerController on the
        // same GameObject.
        playerManager = PlayerManager.instance;
        controller = playerManager.GetComponent<playerController>();
        player = playerManager.gameObject;
        player_eyes = PlayerManager.instance.GetComponentInChildren<CinemachineVirtualCamera>().gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        
        //By using RayCast 
        DetectingThePlayer();

        SwitchingEnemyStates();
    }


    /// <summary>
    /// Detecting the Player movement based on how close to whether mannequin or not
    /// </summary>
    void DetectingThePlayer()
    {
        // The sign of the dot product splits the cases: player ahead uses sight, player behind
        // uses crouching.
        if (Vector3.Dot(transform.forward, player.transform.position - transform.position) >= 0)
        {
            if (Physics.Raycast(transform.position, player_eyes.transform.position - transform.position, out RaycastHit hit, maxDistance))
            {
                // Sight depends on the hit object being named "Main Camera".
                if (hit.collider.gameObject.name == "Main Camera")
                {
                    Debug.DrawRay (transform.position, player.transform.position - transform.position, Color.red);
                    enemyState = enemy.chasing;
                    
                }
                else
                {
                    Debug.DrawRay (transform.position, player.transform.position - transform.position, Color.yellow);
                    enemyState = enemy.patrolling;
                    
                }
                    
            }
            
            else
            {
                // If the ray hits nothing within maxDistance, the mannequin counts as not seeing
                // and patrols.
                enemyState = enemy.patrolling;
                Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * maxDistance, Color.green);
            }

        }
        
        else
        {
            // Behind the mannequin, crouching starts a chase at any distance. Standing resets it
            // to patrolling.
            if (controller.isCruching)
            {
                enemyState = enemy.chasing;
            }
            else
            {
                enemyState = enemy.patrolling;
                Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * maxDistance, Color.green);
            }
            
        }
    }
    
    #region Triggered methods

    /// <summary>
    /// Switching and managing mannequin states 
    /// In the patrolling state, mannequin make a random movement
    /// In the chasing state, mannequin chase the player 
    /// </summary>
    void SwitchingEnemyStates()
    {
        switch(enemyState)
        {
            case enemy.patrolling:
                
                agent.speed = NormalSpeed;
                // A new random point is picked only after the current one is reached. A failed
                // sample retries next frame.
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
                // A chase also stops beyond maxDistance (20).
                if(Vector3.Distance(transform.position, player.transform.position) > maxDistance)
                {
                    enemyState = enemy.patrolling;

                }
                
                break;
                
        }
    }

    /// <summary>
    /// Mannequin kill the player from the doll's foot
    /// when the player collide with mannequin it died
    /// </summary>
    /// <param name="other">other is the Collider component of the player which called the delegate</param> 
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player")) {
            // Without a GameManager the touch is only logged, and the player does not die.
            if ( GameManager.instance == null )
            {
                Debug.LogError("No game manager ");
                return;
            }
            // The death cause is MANEQUIN_FOOT, passed as its integer value.
            GameManager.instance.Die((int)GameManager.CauseOfDeath.MANEQUIN_FOOT);
        }
    }
    
    /// <summary>
    /// Destroy the mannequin when the player press a key
    /// </summary>
    public void killMannequin()
    {
        Destroy(gameObject);    
    }
    
    /// <summary>
    /// Mannequin patrolling randomly
    /// </summary>
    /// <param name="center"> the formula to centralize an area of movement with random position unit sphere with the radius of a range what we desire </param>
    /// <param name="range"> Centralized the random posotion of the mannequin  </param>
    /// <param name="result"> store position of the a random movement  </param>
    /// <returns> random position of the mannequin </returns>
    bool RandomPoint(Vector3 center, float range, out Vector3 result)
    {
        // Up to range in any direction from center. A point is kept only if the NavMesh lies
        // within 1 unit.
        Vector3 randomPoint = center + UnityEngine.Random.insideUnitSphere * range;
        if (NavMesh.SamplePosition(randomPoint, out NavMeshHit hit, 1.0f, NavMesh.AllAreas))
        {
            result = hit.position;
            return true;
        }
        
        
        result = Vector3.zero;
        return false;
    }
    
    #endregion
    
    public enum enemy { patrolling, chasing}
}
