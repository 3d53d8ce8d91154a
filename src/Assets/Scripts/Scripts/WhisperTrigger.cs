/*
 * Each time a Player-tagged collider enters, plays mirrorClip on the mirror source and headClip on
 * the head source as one-shots, so repeated entries can overlap.
 */
using UnityEngine;

public class WhisperTrigger : MonoBehaviour
{
    [SerializeField]
    private AudioSource mirrorudioSource;
    
    [SerializeField]
    private AudioSource headAudioSource;
    
    [SerializeField]
    private AudioClip headClip;

    [SerializeField]
    private AudioClip mirrorClip;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            mirrorudioSource.PlayOneShot(mirrorClip);
            headAudioSource.PlayOneShot(headClip);
        }
    }
}
