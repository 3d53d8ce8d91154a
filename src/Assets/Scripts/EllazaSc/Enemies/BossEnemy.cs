/*
 * Adds a UV-light stun on top of EyesEnemy. CheckPlayerLightDirection sets canStun only when the
 * eyes see the player directly and the player faces them with UV on, within 8 units.
 * GettingStunned then stops the agent and uses CallWithDelay on the given MonoBehaviour to
 * schedule unstunning after 6 seconds and the end of the cooldown 10 seconds after that.
 * ReflectLight passes to the base ReflectLight only while the boss is stunned.
 */
using UnityEngine;

public class BossEnemy : EyesEnemy
{
    private Animator enemyAnimator;

    private bool isEnemyStunned;

    private bool canStun;

    /// <summary>
    /// While this is true, further stuns are ignored.
    /// </summary>
    private bool coolDown;

    private float coolDownDuration = 10f;
    private float maxFlashlighReachDistance = 8f;
    private float stunDuration = 6f;

    public override void CheckPlayerLightDirection(Transform eyes, MonoBehaviour thisObject)
    {
        RaycastHit hit;
        
        Vector3 hitDirection = (player.transform.position - eyes.position).normalized;
        
        // The ray is cast from the eyes with no length limit, and its first hit decides the
        // result.
        if (Physics.Raycast(eyes.position, hitDirection, out hit))
        {
            if (hit.collider.GetComponent<PlayerManager>() != null)
            {
                var player = hit.collider.GetComponent<PlayerManager>();
                // This is the direction from the player to the eyes. The local player variable
                // shadows the field, which is why the field is reached through this.player.
                Vector3 playerRayDirection = (eyes.position - this.player.transform.position).normalized;
                Debug.DrawRay(eyes.position, this.player.transform.position - eyes.position, Color.red);
                
                // A threshold of 0.9 means the player's forward must point within about 26 degrees
                // of the eyes.
                if (Vector3.Dot(this.player.transform.forward,playerRayDirection) >= .9f)
                {
                    if (player.isUVOn == false)
                    {
                        canStun = false;
                        return;
                    }
                    
                    if ((eyes.position - this.player.transform.position).magnitude <= maxFlashlighReachDistance)
                    {
                        Debug.DrawRay(eyes.position, this.player.transform.position - eyes.position, Color.magenta);
                        canStun = true;
                        return;
                    }

                    canStun = false;
                    return;
                }

                canStun = false;
            }
            else
            {
                canStun = false;
            }
        }
        else
        {
            canStun = false;
        }
    }

    public override void GettingStunned(MonoBehaviour thisObject)
    {
        // Both a current line of sight with UV and an expired cooldown are needed.
        if (!canStun || coolDown)
        {
            return;
        }

        agent.isStopped = true;
        
        isEnemyStunned = true;
        coolDown = true;
        thisObject.CallWithDelay(GettingUnstunned, stunDuration);
        // For example, stunned at t = 0, the boss moves again at t = 6 and can be stunned again
        // from t = 16.
        thisObject.CallWithDelay(CoolDownTime, stunDuration + coolDownDuration);
    }

    public override void GettingUnstunned()
    {
        isEnemyStunned = false;
        agent.isStopped = false;
    }

    public override void CoolDownTime()
    {
        coolDown = false;
    }

    public override void ReflectLight()
    {
        // While not stunned, the boss skips the base reflection entirely.
        if (!isEnemyStunned)
        {
            return;
        }
     
        base.ReflectLight();
    }

    public override void DefiningVariablesInStart(MonoBehaviour thisObject)
    {
        // The base setup runs first, so the player references exist before the Animator is
        // fetched.
        base.DefiningVariablesInStart(thisObject);
        enemyAnimator = thisObject.GetComponent<Animator>();
    }
}
