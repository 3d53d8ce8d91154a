using UnityEngine;

public class CheckRange : MonoBehaviour
{
   private InteractPEnemy script;
   private void OnTriggerEnter(Collider other) {
      if (other.gameObject.CompareTag("PatrolEnemy")) {
         script = other.GetComponent<InteractPEnemy>();

         script.SetInTrapRange(true);
         
         script.SetNearByMirror(transform);
      }
   }

   private void OnTriggerExit(Collider other) {
      if (other.gameObject.CompareTag("PatrolEnemy")) {
         script.SetInTrapRange(false);
      }
   }
}
