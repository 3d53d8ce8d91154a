/*
 * Makes an AIEnemy that reacts when the player stands in front of its eyes. Within
 * reflectionDistance a held mirror is raised and its light set to full intensity. Farther away the
 * mirror is lowered, and out of sight the light fades by 5% per call.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class EyesEnemy : AIEnemy
{
    /// <summary>
    /// In world units, measured from the player to this enemy's transform, not to the eyes.
    /// </summary>
    protected float reflectionDistance = 6;
    protected Light playerMirrorlight;
    protected Animator mirrorAnimator;

    public override void CheckPlayerEyeSight(MonoBehaviour thisObject, Transform eyes)
    {
        // A dot of at least 0.9 between the eyes' forward and the direction to the player means
        // the player is within about 25.8 degrees of straight ahead.
        if (Vector3.Dot(eyes.forward, (player.transform.position - eyes.position).normalized) >= 0.9)
        {
            if (Vector3.Distance(player.transform.position, thisObject.transform.position) < reflectionDistance)
            {
                ReflectLight();
            }
            else
            {
                if (mirrorAnimator.GetBool("isEquipped"))
                {
                    mirrorAnimator.SetBool("isEquipped", false);
                }
                
                // Fading multiplies by 0.95 each call, so 4 becomes 3.8, then 3.61, and only nears
                // zero.
                playerMirrorlight.intensity *= 0.95f;
            }
        }
        else
        {
            playerMirrorlight.intensity *= 0.95f;
        }
    }
    
    public override void ReflectLight()
    {
        if (playerManager.hasMirror)
        {
            if (!mirrorAnimator.GetBool("isEquipped"))
            {
                mirrorAnimator.SetBool("isEquipped", true);
            }
            
            playerMirrorlight.intensity = 4f;
        }
    }

    public override void DefiningVariablesInStart(MonoBehaviour thisObject)
    {
        base.DefiningVariablesInStart(thisObject);
        // Both lookups use the player's MirrorReflection child: the light sits on that object and
        // the animator on its parent.
        playerMirrorlight = player.GetComponentInChildren<MirrorReflection>().gameObject.GetComponent<Light>();
        mirrorAnimator = player.GetComponentInChildren<MirrorReflection>().transform.parent.GetComponent<Animator>();
    }
}
