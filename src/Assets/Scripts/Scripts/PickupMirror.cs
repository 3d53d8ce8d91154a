using UnityEngine;

public class PickupMirror : MonoBehaviour
{
    public GameObject playerMirror;
    private bool canPick;
    // Start is called before the first frame update
    void Start()
    {
        // This expects a HandMirror under the player's hierarchy at Start.
        playerMirror =
            PlayerManager.instance.GetComponentInChildren<HandMirror>().gameObject;
    }
    
    void Update()
    {
        
        // canPick is recomputed every frame from whether the player's mirror is active in the
        // hierarchy.
        if (playerMirror.activeInHierarchy)
        {
            // if the player already have a mirror then he can't pick another one
            canPick = false;
            
        }
        else
        {
            // when he die and respawn then he must pick another one unless 
            // there is another mirror which equip by the player.
            canPick = true;
        }
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // Pickup happens only when the player's mirror is inactive. It then activates that mirror
        // and removes this pickup.
        if (other.CompareTag("Player") && canPick) {
            playerMirror.SetActive(true);
            Destroy(gameObject);
        }
    }
    
}
