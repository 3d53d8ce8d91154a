/*
 * Any collider that enters activates the doll, and the trigger then destroys itself so this
 * happens once.
 */
using UnityEngine;

public class DollSpawningTrigger : MonoBehaviour
{
    public GameObject doll;
    private void OnTriggerEnter(Collider other)
    {
        doll.SetActive(true);
        Destroy(gameObject);
    }
}
