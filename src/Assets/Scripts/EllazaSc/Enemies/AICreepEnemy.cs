/*
 * Drives a NavMesh enemy whose tuning comes from a CreepEnemyScriptabelObject, and which can be
 * held still while an environment light is active. Each frame it measures the distance to the
 * player. The state moves from eUnknown to eWaiting, then to ePlayerInRange once within detection
 * distance, and from then on CheckPlayerSight runs every frame. If the player faces it with the
 * flashlight on and within reach, it enters eInLightRange and stops. Otherwise, once facing, it
 * enters eOutLightRange and paths to the player when a complete path exists. Touching the player
 * calls GameManager.Die(0).
 */
using UnityEngine;
using UnityEngine.AI;

public class AICreepEnemy : MonoBehaviour
{
    [SerializeField] private CreepEnemyScriptabelObject creepEnemy;
    [Header("Agent Speed")]
    [SerializeField, ReadOnly] private float moveSpeed;
    [SerializeField, ReadOnly] private float turnSpeed;

    [Header("Target")]
    private Transform target;
    [SerializeField ,ReadOnly] private float distanceToTarget;

    private float maxDetectionDistance;
    private float maxFlashlighReachDistance;
    private float playerSightMinRange;
    
    [SerializeField] GameObject envLight;
    /// <summary>
    /// If this is true and envLight is active at Start, the agent stays stopped until the light
    /// goes inactive.
    /// </summary>
    public bool envLightStoppingEnemy;

    /// <summary>
    /// Becomes true on entering ePlayerInRange and is never set back, so sight checks keep running
    /// in every later state.
    /// </summary>
    private bool playerInRange;
    
    private NavMeshAgent mAgent;
    private NavMeshPath mPath;

    private enum EState
    {
        eUnknown,
        eWaiting,
        ePlayerInRange,
        eOutLightRange,
        eInLightRange
    }

    private EState mState;

    private void Awake()
    {
        // The agent must be fetched first, because SetNewState stops or starts it for some states.
        mAgent = GetComponent<NavMeshAgent>();
        SetNewState(EState.eUnknown);
    }

    private void Start()
    {
        // This must run before the agent speeds are set, because it fills moveSpeed and turnSpeed.
        ScriptableObjectsDefining();


        mAgent.speed = moveSpeed;
        mAgent.angularSpeed = turnSpeed;
        mPath = new NavMeshPath();

        if (envLight != null && envLight.activeInHierarchy && envLightStoppingEnemy)
        {
            mAgent.isStopped = true;
        }
    }

    private void Update()
    {
        if (PlayerManager.instance == null)
        {
            return;
        }
        
        if (target == null)
        {
            // The target is looked up lazily, only once a PlayerManager exists.
            target = PlayerManager.instance.GetComponent<Transform>();
        }

        distanceToTarget = (transform.position - target.position).magnitude;

        // Once the light goes inactive, the agent resumes and the flag is cleared for good, so
        // turning the light on again does not freeze the enemy.
        if (envLight != null && !envLight.activeInHierarchy && envLightStoppingEnemy)
        {
            mAgent.isStopped = false;
            envLightStoppingEnemy = false;
        }

        // While held by the light, the enemy neither changes state nor checks sight.
        if (envLightStoppingEnemy)
        {
            return;
        }
        
        SwitchingStates();
    }

    private void SwitchingStates()
    {
        switch (mState)
        {
            case EState.eUnknown:
                SetNewState(EState.eWaiting);
                break;
            
            case EState.eWaiting:
                
                // For example, with a detection distance of 10, the enemy moves to ePlayerInRange
                // on the first frame the player comes within 10 units.
                if (distanceToTarget <= maxDetectionDistance)
                {
                    SetNewState(EState.ePlayerInRange);
                }
                
                break;
            
            // In this state the enemy does not move. Only CheckPlayerSight below can move it on,
            // to eOutLightRange.
            case EState.ePlayerInRange:

                Debug.DrawRay(transform.position, target.position - transform.position, Color.yellow);
                break;

            case EState.eOutLightRange:

                // Reachability is checked before moving. A partial or invalid path leaves the
                // agent stopped.
                mAgent.CalculatePath(target.position, mPath);
     
                if (mPath.status == NavMeshPathStatus.PathComplete)
                {
                    mAgent.isStopped = false;
                    
                    mAgent.SetDestination(target.position);
                }
                else
                {
                    mAgent.isStopped = true;
                }
 
                break;
            
            // The agent was already stopped by SetNewState, and it stays stopped until sight sets
            // eOutLightRange.
            case EState.eInLightRange:
                break;
        }

        if (playerInRange)
        {
          CheckPlayerSight();
        }
    }

    private void SetNewState(EState newState)
    {
        mState = newState;
        
        switch (mState)
        {
            case EState.ePlayerInRange:
                // Only this latch starts the sight checks. Nothing resets it.
                playerInRange = true;
                break;
            
            case EState.eInLightRange:
                mAgent.isStopped = true;
                break;
            
            case EState.eOutLightRange:
                mAgent.isStopped = false;
                break;
            
            default:
                break;
        }
    }

    private void CheckPlayerSight()
    {
        RaycastHit hit;
        
        // The ray starts at the enemy's centre and has no length limit.
        Vector3 hitDirection = (target.position - transform.position).normalized;
        
        if (Physics.Raycast(transform.position, hitDirection, out hit))
        {
            // Sight counts only if the first collider hit carries PlayerManager, so walls in
            // between block it.
            if (hit.collider.GetComponent<PlayerManager>() != null)
            {
                var player = hit.collider.GetComponent<PlayerManager>();
                // This is the direction from the player to the enemy. Its dot product with the
                // player's forward is 1 when the player looks straight at the enemy. For example,
                // a minimum of 0.9 requires facing within about 26 degrees.
                Vector3 playerRayDirection = (transform.position - target.position).normalized;
                Debug.DrawRay(transform.position, target.position - transform.position, Color.red);
                
                if (Vector3.Dot(target.transform.forward,playerRayDirection) >= playerSightMinRange)
                {
                    // Facing the enemy without the flashlight still sets eOutLightRange, so being
                    // looked at is what starts the chase.
                    if (player.isFlashLightOn == false)
                    {
                        SetNewState(EState.eOutLightRange);
                        return;
                    }
                    
                    // Being lit from beyond maxFlashlighReachDistance also falls through to
                    // eOutLightRange.
                    if ((transform.position - target.position).magnitude <= maxFlashlighReachDistance)
                    {
                        Debug.DrawRay(transform.position, target.position - transform.position, Color.green);
                        SetNewState(EState.eInLightRange);
                        return;
                    }

                    SetNewState(EState.eOutLightRange);
                    return;
                }

                // When the player is not facing it, the enemy only leaves eInLightRange. From
                // ePlayerInRange it stays still, and in eOutLightRange it keeps chasing.
                if (mState == EState.eInLightRange)
                {
                    SetNewState(EState.eOutLightRange);
                    return;
                }
            }
            else
            {
                // The first collider hit has no PlayerManager, so the player is blocked from view.
                // Only a stopped enemy resumes.
                if (mState == EState.eInLightRange)
                {
                    SetNewState(EState.eOutLightRange);
                    return;
                }
            }
        }
        else
        {
            // The ray hit nothing at all. The enemy leaves eInLightRange, and other states stay as
            // they are.
            if (mState == EState.eInLightRange)
            {
                SetNewState(EState.eOutLightRange);
            }
        }
        
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // Without a GameManager, contact only logs an error.
            if (GameManager.instance == null)
            {
                Debug.LogError("No GameManager in this scene");
                return;
            }
                
            GameManager.instance.Die(0);
        }
    }
    
    /// <summary>
    /// This throws if creepEnemy is not assigned, because every field reads from it.
    /// </summary>
    private void ScriptableObjectsDefining()
    {
        moveSpeed = creepEnemy.moveSpeed;
        turnSpeed = creepEnemy.turnSpeed;
        maxDetectionDistance = creepEnemy.maxDetectionDistance;
        playerSightMinRange = creepEnemy.playerSightMinRange;
        maxFlashlighReachDistance = creepEnemy.maxFlashlightReachDistance;
    }
}
