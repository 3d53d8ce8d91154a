/*
 * On the first Player-tagged entry, shuts an open child door through its animator flags and plays
 * a knock. It then disables the door's InteractDoor and this component, so later entries do
 * nothing.
 */
using UnityEngine;


public class SingleDoorShut : MonoBehaviour
{
   private Animator animator;
   
   private AudioSource audioSource;
   
   private InteractDoor interactDoor; 

   // Start is called before the first frame update
   void Start()
   {
      animator = GetComponentInChildren<Animator>();
      audioSource = GetComponentInChildren<AudioSource>();
      interactDoor = GetComponentInChildren<InteractDoor>();
   }


   private void OnTriggerEnter(Collider other) {
      if(enabled && other.gameObject.CompareTag("Player")) {
         if(animator.GetBool("isOpen")) {
            animator.SetBool("isOpen", false);
            animator.SetBool("isClose", true);
         }
         // Without an AudioManager it returns before disabling InteractDoor and itself, so the
         // next entry runs this again.
         if(AudioManager.instance == null) {
            Debug.LogError("No AudioManager in this scene");
            return;
         }
         AudioManager.instance.PlayKnock(audioSource);
         interactDoor.enabled = false;
       
         enabled = false;
      }
   }
}
