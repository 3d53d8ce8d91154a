using UnityEngine;

public class PickupKey : MonoBehaviour
{

    private void OnTriggerStay(Collider other)
    {
        if (Input.GetKeyDown(KeyCode.X))
        {
            Destroy(gameObject);
            KeyMannequin.instance.killMannequin();
        }
    }
}
