/*
 * On the first Player-tagged entry, records spawnPoint and the flashlight pickup flag with
 * GameManager, then disables itself so later entries are ignored.
 */
using UnityEngine;

public class SaveCheckpoint : MonoBehaviour
{
   [SerializeField]
   private Transform spawnPoint;
   private void OnTriggerEnter(Collider other) {
      if(enabled && other.gameObject.CompareTag("Player")) {
         GameManager.instance.UpdateLastKnownCheckpoint(spawnPoint, PlayerManager.instance.hasPickedUpFlashlight);
         enabled = false;
      }
   }
}
