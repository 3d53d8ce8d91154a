/*
 * While the player stays inside, pressing X destroys this key and then KeyMannequin.instance.
 */
using UnityEngine;

public class PickupKey : MonoBehaviour
{

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player") && Input.GetKeyDown(KeyCode.X))
        {
            Destroy(gameObject);
            KeyMannequin.instance.killMannequin();
        }
    }
}
