/*
 * Runs a dialogue cutscene when the Player-tagged collider enters the trigger. It switches to a
 * child Cinemachine camera, freezes player movement and plays the player and NPC clips. Update
 * then counts time until the clip duration passes, moves the player to the camera's pose, restores
 * control and destroys the cutscene object. Start must cache the player components from
 * PlayerManager.instance before the trigger fires.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.Serialization;

public class Cutscene : MonoBehaviour
{
   [Header("Cutscene's Info")]
   [SerializeField] [ReadOnly]
   private bool cutsceneStarted = false;
   [SerializeField] [ReadOnly] 
   private float currentTime = 0f;
   [SerializeField] [ReadOnly] 
   private float cutsceneDuration = -1f;
   [SerializeField] [ReadOnly]
   private AudioSource mcAudioSource;
   [SerializeField] 
   private AudioSource npcAudioSource;
   [SerializeField] 
   private AudioClip mcAudioClip;
   [SerializeField] 
   private AudioClip npcAudioClip;
   
   // The player manager script
   private PlayerManager playerManager;
   private playerController playerController;
   private CharacterController characterController;
   private Transform playerTransform;
    
   // Camera
   private CinemachineVirtualCamera cutsceneVirtualCamera;
 
   // Start is called before the first frame update
   void Start()
   {
      playerManager = PlayerManager.instance;
      characterController = playerManager.GetComponent<CharacterController>();
      playerTransform = playerManager.transform;
      playerController = playerManager.GetComponent<playerController>();
      mcAudioSource = playerManager.GetComponent<AudioSource>();
      cutsceneVirtualCamera = GetComponentInChildren<CinemachineVirtualCamera>();
   }

   // Update is called once per frame
   void Update()
   {
      // Elapsed time since cutscene started
      if(cutsceneStarted && cutsceneDuration != -1) {
         currentTime += Time.deltaTime;
      }

      // End the cutscene once it reaches the duration
      if(currentTime >= cutsceneDuration && cutsceneStarted) {
         // The player takes the camera's final position and rotation before the
         // CharacterController is re-enabled, so control resumes where the cutscene view ended.
         playerTransform.position = cutsceneVirtualCamera.gameObject.transform.position;
         playerTransform.rotation = cutsceneVirtualCamera.gameObject.transform.rotation;
         cutsceneVirtualCamera.enabled = false;
         characterController.enabled = true;
         playerController.enabled = true;
         // Destroying the object stops Update and removes the trigger, so the cutscene runs once.
         Destroy(gameObject);
      }
   }
   
   // Start the cutscene and play the audio clips
   private void StartCutscene() {
      cutsceneVirtualCamera.enabled = true;
      characterController.enabled = false;
      playerController.enabled = false;
      if(mcAudioClip != null && npcAudioClip != null) {
         // Both clips start together through PlayOneShot, but the wait is their sum: clips of 3 s
         // and 4 s give a 7 s cutscene.
         cutsceneDuration = mcAudioClip.length + npcAudioClip.length;
         mcAudioSource.PlayOneShot(mcAudioClip); 
         npcAudioSource.PlayOneShot(npcAudioClip);
      }
      else if(mcAudioClip != null || npcAudioClip != null) {
         Debug.LogWarning("You haven't attached an audio clip to either your MC character of the NPC character");
         if (mcAudioClip != null) {
            cutsceneDuration = mcAudioClip.length;
            mcAudioSource.PlayOneShot(mcAudioClip);
         }
         else if (npcAudioClip != null) {
            cutsceneDuration = npcAudioClip.length;
            npcAudioSource.PlayOneShot(npcAudioClip);
         }
      }
      else {
         Debug.LogError("No audio clips attached");
      }
   }
   
   // Checks if the player enter the trigger
   // If so the cutscene starts
   private void OnTriggerEnter(Collider other) {
      if(other.gameObject.CompareTag("Player")) {
         cutsceneStarted = true;
         StartCutscene();
      }
   }
}
