/*
 * When a Player-tagged collider enters, activates dollCharacter and then deactivates this trigger
 * object.
 */
using UnityEngine;

public class SpowingTrigger : MonoBehaviour
{
    
    public GameObject dollCharacter;
    private void OnTriggerEnter(Collider other)
    {
        if (!other.gameObject.CompareTag("Player")) return;
        dollCharacter.SetActive(true);
        gameObject.SetActive(false);
        
    }
}
