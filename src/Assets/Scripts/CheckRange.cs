/*
 * Trigger volume that marks a PatrolEnemy-tagged object as in trap range, passing it this
 * transform as the nearby mirror, and clears the flag on exit.
 */
using UnityEngine;

public class CheckRange : MonoBehaviour
{
   private InteractPEnemy interactPEnemy;
   private void OnTriggerEnter(Collider other) {
      if (other.gameObject.CompareTag("PatrolEnemy")) {
         interactPEnemy = other.GetComponent<InteractPEnemy>();

         interactPEnemy.SetInTrapRange(true);
         
         interactPEnemy.SetNearByMirror(transform);
      }
   }

   private void OnTriggerExit(Collider other) {
      if (other.gameObject.CompareTag("PatrolEnemy")) {
         // Exit only clears the range flag and does not call SetNearByMirror.
         other.GetComponent<InteractPEnemy>().SetInTrapRange(false);
      }
   }
}
