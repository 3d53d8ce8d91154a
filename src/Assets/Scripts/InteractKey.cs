/*
 * Adds one held key, starts the linked enemy's death effect, and removes the key object.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class InteractKey : Interactable
{
    public EnemyController enemyController;
    protected override void Interact()
    {
        PlayerManager.instance.numOfKeysHeld += 1;
        enemyController.KillMannequin();
        Destroy(gameObject);
    }

}
