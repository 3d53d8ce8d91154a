/*
 * Casts a 10-unit ray forward from the mirror's light, but only while the player holds the mirror
 * and the light intensity is at least 3. A hit on the layer mask plays the target's flame
 * particles and adds to a hit timer. Once the timer passes 2 s, the target is either killed or, if
 * it has more than one kill left, loses one and breaks the mirror. Losing the hit resets the timer
 * and stops the flame.
 */
using UnityEngine;

public class MirrorReflection : MonoBehaviour
{
   [SerializeField]
   private LayerMask layerMask;
   private Animator mirrorAnimator;
   private ParticleSystem flame;
   private ParticleSystem holder;
   private bool onFire = false;
   private float timer = 0;
   private Light mirrorLightReflection;
   
   
   // Start is called before the first frame update
   void Start()
   {
      mirrorLightReflection = GetComponent<Light>();
      mirrorAnimator = transform.parent.gameObject.GetComponent<Animator>();

   }

   private void Update() {
      if(PlayerManager.instance == null) {
         Debug.LogError("No PlayerManager Found in this scene");
         return;
      }
      if(mirrorLightReflection.intensity < 3 || !PlayerManager.instance.hasMirror) {
         return;
      }
      CheckReflectedisHittingEnemy();
   }

   private void CheckReflectedisHittingEnemy() {
      if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward),
             out RaycastHit hit, 10f, layerMask)) {
         Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * hit.distance, Color.green);
         timer += Time.deltaTime;
         Debug.Log(timer);
         // holder replaces flame only when it is found, so flame keeps the last particle system
         // that was played.
         holder = hit.collider.GetComponentInChildren<FlameParticalFlag>().GetComponent<ParticleSystem>();
         if (holder != null) {
            flame = holder;
         }
         if(!onFire) {
            flame.Play();
            onFire = true;
         }
         // With killCount 3, the target needs three separate exposures of over 2 s. The first two
         // lower it to 2 and then 1, and each breaks the mirror (hasMirror false halts Update).
         // The third calls KillMannequin.
         if(timer > 2f) {
            if(hit.collider.GetComponent<EnemyController>().killCount <= 1) {
               hit.collider.GetComponent<EnemyController>().KillMannequin();
            }
            else {
               hit.collider.GetComponent<EnemyController>().killCount--;
               BreakMirror(hit);
            }
         }
      }
      else {
         timer = 0;
         if (flame != null) {
            if(onFire) {
               flame.Stop();
               onFire = false;
            }
         }
 
         Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * 10f, Color.red);
         }
      }
   public void BreakMirror(RaycastHit hitinfo) {
      if(PlayerManager.instance == null) {
         Debug.LogError("No PlayerManager Found in this scene");
         return;
      }
      PlayerManager.instance.hasMirror = false;
      flame.Stop();
      timer = 0;
      mirrorLightReflection.intensity = 0;
      if(mirrorAnimator.GetBool("isEquipped")) {
         mirrorAnimator.SetBool("isEquipped", false);
      }
   }
}
