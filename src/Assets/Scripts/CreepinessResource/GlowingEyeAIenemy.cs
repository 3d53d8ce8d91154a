/*
 * Mannequin enemy that patrols random NavMesh points, chases the player while it can see the
 * player's camera, and reacts to the player's hand mirror. Start pulls every reference from
 * PlayerManager.instance and from child components, so the player and this object must already
 * carry them. Each frame Update runs the mirror check, then the sight check that rewrites
 * enemyState, then the movement step that acts on it. Player contact reports a death to
 * GameManager. KillMannequin plays an explosion, hides the body and destroys the object after the
 * particle system's duration.
 */
using System;
using Cinemachine;
using UnityEngine;
using UnityEngine.AI;

public class GlowingEyeAIenemy : MonoBehaviour
{
    [SerializeField] GameObject player;
    [SerializeField] GameObject player_eyes;

    private PlayerManager playerManager;
    public Light playerMirrorlight;
    
    private Animator mirrorAnimator;

    
    private MirrorReflection mirrorReflection;
    

    ParticleSystem expoPartical;
    RigFlag rig;

    SkinnedMeshRenderer skinnedMeshRenderer;

    public NavMeshAgent agent;

    public Light rEye, lEye;

    private float chasingSpeed = 3f;
    private float NormalSpeed = 1f;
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
        playerManager = PlayerManager.instance;

        // The player object is replaced by PlayerManager's object here, so any inspector value for
        // player is overwritten.
        player = playerManager.gameObject;
        // search eyes in player 
        player_eyes = player.GetComponentInChildren<CinemachineVirtualCamera>().gameObject;



        // The mirror light and its animator are both found through the MirrorReflection component
        // under the player: the Light sits on that object and the Animator on its parent.
        playerMirrorlight = player.GetComponentInChildren<MirrorReflection>().gameObject.GetComponent<Light>();
        
        mirrorAnimator =
            player.GetComponentInChildren<MirrorReflection>().transform.parent.GetComponent<Animator>();
    
        // if we used GetComponent then it only search the first level  
        // GetComponentInChildren is better to use
        
        expoPartical = GetComponentInChildren<EnergyExpoPartFlag>().GetComponent<ParticleSystem>(); 
        
        skinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
        
        rig = GetComponentInChildren<RigFlag>();
        
        
        
    
    }

    // Update is called once per frame
    void Update()
    {

       
        CheckPlayerEyeSight();

        

        //By using RayCast 
        DetectingThePlayer();

        SwitchingEnemyState();
            

    }

    #region Triggered methods

    void CheckPlayerEyeSight()
    {
        // check if player sight toward monster && distance to monster is less than the max distance
        if (Vector3.Dot(player.transform.forward, (transform.position - player.transform.position).normalized) >= 0.9 )
        {
            // if player distance under the max distance equip the mirror and light it up
            if (Vector3.Distance(player.transform.position, transform.position) < maxDistance )
            {
                // Reached only when the monster is within about 26 degrees of the player's view
                // direction (a normalised dot of at least 0.9) and under maxDistance. The mirror
                // is equipped and lit only if the player holds one.
                if (playerManager.hasMirror)
                {
               
                    if (!mirrorAnimator.GetBool("isEquipped"))
                    {
                        mirrorAnimator.SetBool("isEquipped", true);
                    }
               
                    playerMirrorlight.intensity = 4;
               
                } 
            }
            // if the player distance to monster exceeds the max distance then unequip the mirror
            // and fade the mirror light intensity
            else
            {
           
                if (mirrorAnimator.GetBool("isEquipped"))
                {
                    mirrorAnimator.SetBool("isEquipped", false);
                }
           
                // The fade is applied per frame, not over a timed interval: at 0.95 per frame, an
                // intensity of 4 drops to about 1.4 after 20 frames.
                playerMirrorlight.intensity *= 0.95f;
          
            }
        }
        else
        {
            playerMirrorlight.intensity *= 0.95f;
        }

        
    }

    void DetectingThePlayer()
    {
        // Recomputed every frame. The state becomes patrolling on any frame where the player is
        // behind the monster, the ray misses, or the first hit is not named "Main Camera", so a
        // chase lasts only while the camera stays visible.
        if (Vector3.Dot(transform.forward, player.transform.position - transform.position) >= 0)
        {
            if (Physics.Raycast(transform.position, player_eyes.transform.position - transform.position, out RaycastHit hit, maxDistance))
            {
                Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * maxDistance, Color.green);
                if (hit.collider.gameObject.name == "Main Camera")
                {
                    Debug.DrawRay (transform.position, transform.TransformDirection(Vector3.forward) * maxDistance, Color.red);
                    enemyState = enemy.chasing;
                    
                }
                else
                {
                    
                    enemyState = enemy.patrolling;
                    
                }

            }

            else
            {
                enemyState = enemy.patrolling;
            }

        }
        
        else
        {
            enemyState = enemy.patrolling;
        }

    }

    void SwitchingEnemyState()
    {
        switch(enemyState)
        {
            case enemy.patrolling:
                
                agent.speed = NormalSpeed;
                // A new random destination is chosen only after the agent reaches the current one.
                // If RandomPoint fails, the agent stays put and the next frame tries again.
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
                if(Vector3.Distance(transform.position, player.transform.position) > maxDistance)
                {
                    enemyState = enemy.patrolling;

                }
                break;
                
        }
    }

    #endregion

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player")) {
            Debug.Log("Player dead");
            // Without a GameManager the contact is only logged and no death is reported.
            if (GameManager.instance == null)
            {
                Debug.LogError("No game manager ");
                return;
            }
            GameManager.instance.Die((int)GameManager.CauseOfDeath.DEFAULT);
        }
    }


    public void KillMannequin()
    {
        expoPartical.Play();
        skinnedMeshRenderer.enabled = false;
        rig.gameObject.SetActive(false);
        // CallWithDelay receives the parameterless Destroy wrapper below, so the object is removed
        // only after the particle system's main duration, which lets the explosion play out.
        this.CallWithDelay(Destroy, expoPartical.main.duration);
        
    }

    /// <summary>
    /// Parameterless wrapper so that destroying the whole GameObject can be passed as a callback.
    /// </summary>
    void Destroy()
    {
        
        Destroy(gameObject);
    }

    bool RandomPoint(Vector3 center, float range, out Vector3 result)
    {
        // Picks a point inside a sphere of radius range around center, then snaps it to the
        // nearest NavMesh position within 1 unit. For range 10 the candidate is at most 10 units
        // from center, and a miss returns false with Vector3.zero.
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
