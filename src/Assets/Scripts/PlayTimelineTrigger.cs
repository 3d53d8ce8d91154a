/*
 * Plays the assigned timeline when a Player-tagged collider enters, and destroys this trigger once
 * that collider leaves, so later visits no longer start it.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SocialPlatforms;

public class PlayTimelineTrigger : MonoBehaviour
{
   [Header("Assign needed timeline here")]
   [SerializeField]
   private PlayableDirector timelineDirector;

   private void OnTriggerEnter(Collider other) {
      if(other.gameObject.CompareTag("Player")) {
         timelineDirector.Play();
      }
   }

   private void OnTriggerExit(Collider other) {
      if(other.gameObject.CompareTag("Player")) {
         Destroy(gameObject);
      }
   }
}
