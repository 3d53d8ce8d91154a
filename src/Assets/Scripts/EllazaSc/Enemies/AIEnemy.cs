/*
 * Shared enemy logic driven by a MonoBehaviour that is passed into each call.
 * DefiningVariablesInAwake takes the NavMeshAgent and starts patrolling. DefiningVariablesInStart
 * finds the player, controller, camera eyes and AudioSource, and must run before detection because
 * every check uses player. Each frame, DetectingThePlayer then sets enemyState and
 * SwitchingEnemyStates acts on it: patrolling wanders at normal speed to random NavMesh points
 * around a centre, and chasing heads for the player at chasing speed. KillPlayer reports a number
 * to GameManager.Die, and the empty virtual hooks let subclasses add light and stun reactions.
 */
using System;
using Cinemachine;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

// Enemy blueprint
public abstract class AIEnemy
{
    /// <summary>
    /// Assigned by DefiningVariablesInAwake. Both movement methods use it without checking for
    /// null.
    /// </summary>
    public NavMeshAgent agent;

    // initializing the variables
    #region Variables

    protected float chasingSpeed;
    protected float normalSpeed;

    protected float maxDistance;

    protected GameObject player;
    protected PlayerManager playerManager;
    protected playerController controller;
    
    /// <summary>
    /// The player's CinemachineVirtualCamera object, used as the end point of line-of-sight rays.
    /// </summary>
    protected GameObject player_eyes;

    protected AudioSource audioSource;

    public enum enemy
    {
        patrolling,
        chasing
    }

    /// <summary>
    /// Written only by DetectingThePlayer and DefiningVariablesInAwake, and read by
    /// SwitchingEnemyStates.
    /// </summary>
    protected enemy enemyState;

    #endregion Variables

    // Initializing the methodes

    #region Methodes
    // initializing the variables of the methodes 
    public AIEnemy()
    {
        // Default tuning: chase at 3, patrol at 2, and notice the player within 20 units.
        chasingSpeed = 3f;
        normalSpeed = 2f;
        maxDistance = 20f;
    }
    
    public AIEnemy(float chasingSpeed, float normalSpeed, float maxDistance)
    {
        this.chasingSpeed = chasingSpeed;
        this.normalSpeed = normalSpeed;
        this.maxDistance = maxDistance;
    }

    public void DetectingThePlayer(MonoBehaviour thisObject, Transform eyes)
    {
        RaycastHit hit;
        
        // The cosine between the eyes' facing and the direction to the player, measured from the
        // enemy's own position rather than from the eyes.
        float eyesDirection = Vector3.Dot(eyes.forward, (player.transform.position - thisObject.transform.position).normalized);

        // Beyond maxDistance the enemy always patrols, whatever it faces. With the default of 20,
        // a player 21 units away is ignored.
        if (Vector3.Distance(thisObject.transform.position, player.transform.position) > maxDistance)
        {
            enemyState = enemy.patrolling;
            return;
        }
        
        Debug.DrawRay(thisObject.transform.position, player_eyes.transform.position - thisObject.transform.position, 
            Color.cyan);
        
        // A threshold of 0.6 gives a cone of about 53 degrees on either side of eyes.forward.
        if (eyesDirection >= 0.6f)
        {
            // The ray runs from the eyes to the camera object, limited to maxDistance. Only a
            // first hit carrying PlayerManager counts as seeing the player.
            if (Physics.Raycast(eyes.transform.position, player_eyes.transform.position - eyes.transform.position,
                out hit, maxDistance))
            {
                if (hit.collider.GetComponent<PlayerManager>())
                {
                    Debug.DrawRay(thisObject.transform.position, 
                        player.transform.position - thisObject.transform.position, Color.red);
                    
                    enemyState = enemy.chasing;
                    return;
                }
                
                Debug.DrawRay(thisObject.transform.position, 
                    player_eyes.transform.position - thisObject.transform.position, Color.yellow);
                
                enemyState = enemy.patrolling;
                return;
            }
            
            // The ray hit nothing within maxDistance.
            enemyState = enemy.patrolling;
            Debug.DrawRay(thisObject.transform.position, thisObject.transform.TransformDirection(Vector3.forward) * maxDistance, Color.green);
            return;
        }

        // The player is within range but outside the forward cone. Crouching keeps the enemy
        // patrolling; otherwise it chases without line of sight.
        if (controller.isCruching)
        {
            enemyState = enemy.patrolling;
            Debug.DrawRay(thisObject.transform.position, thisObject.transform.TransformDirection(Vector3.forward) * maxDistance, Color.green);
            return;
        }
        
        enemyState = enemy.chasing;
    }

    public void SwitchingEnemyStates(MonoBehaviour thisObject, Transform centrePoint, float range)
    {
        switch (enemyState)
        {
            case enemy.patrolling:
            {
                Vector3 point;

                agent.speed = normalSpeed;
                
                // A new point is chosen only once the current destination is reached. If sampling
                // fails, the agent waits and tries again on the next call.
                if (agent.remainingDistance <= agent.stoppingDistance)
                {
                
                    if (RandomPoint(centrePoint.position, range, out point))
                    {
                        Debug.DrawRay(point, Vector3.up, Color.white, 1);
                        agent.SetDestination(point);
                    }
                }

                break;
            }
            case enemy.chasing:
                agent.speed = chasingSpeed;
                // The destination is reset on every call, so the agent follows the player's
                // current position.
                agent.SetDestination(player.transform.position);
                break;
        }
    }

    /// <summary>
    /// These hooks do nothing by default and are meant for subclasses to override.
    /// </summary>
    public virtual void CheckPlayerEyeSight(MonoBehaviour thisObject, Transform eyes){}

    public virtual void ReflectLight(){}

    public virtual void CheckPlayerLightDirection(Transform eyes, MonoBehaviour thisObject){}

    public virtual void GettingStunned(MonoBehaviour thisObject){}

    public virtual void GettingUnstunned(){}

    public virtual void CoolDownTime(){}

    public virtual void DefiningVariablesInStart(MonoBehaviour thisObject)
    {
        if (PlayerManager.instance == null)
        {
            Debug.LogError("No PlayerManager in the current scene");
            return;
        }

        playerManager = PlayerManager.instance;
        player = playerManager.gameObject;
        controller = player.GetComponent<playerController>();
        // The first CinemachineVirtualCamera among the player's children serves as its eyes.
        player_eyes = player.GetComponentInChildren<CinemachineVirtualCamera>().gameObject;
        
        audioSource = thisObject.GetComponent<AudioSource>();
    }

    public virtual void DefiningVariablesInAwake(MonoBehaviour thisObject)
    {
        agent = thisObject.GetComponent<NavMeshAgent>();
        // Enemies always start out patrolling.
        enemyState = enemy.patrolling;
    }

    public void KillPlayer(Collider other, int deathTimelineNum)
    {
        // Only colliders tagged Player count. The number is passed on unchanged to
        // GameManager.Die.
        if (other.CompareTag("Player"))
        {
            Debug.Log("Player dead");
            if (GameManager.instance == null)
            {
                Debug.LogError("No game manager ");
                return;
            }
                
            GameManager.instance.Die(deathTimelineNum);
        }
    }

    /// <summary>
    /// Takes a random point inside a sphere of the given range around center and snaps it to a
    /// NavMesh position within 1 unit. For example, with a range of 10, a candidate up to 10 units
    /// away that has no NavMesh within 1 unit fails, returning false and Vector3.zero.
    /// </summary>
    internal static bool RandomPoint(Vector3 center, float range, out Vector3 result)
    {
        NavMeshHit hit;
        
        if (NavMesh.SamplePosition(center + Random.insideUnitSphere * range, out hit, 1f, NavMesh.AllAreas))
        {
            result = hit.position;
            return true;
        }

        result = Vector3.zero;
        return false;
    }

    #endregion Methodes
}
