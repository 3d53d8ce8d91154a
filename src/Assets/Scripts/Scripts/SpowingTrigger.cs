using UnityEngine;

public class SpowingTrigger : MonoBehaviour
{
    
    public GameObject dollCharacter;
    private void OnTriggerEnter(Collider other)
    {

        dollCharacter.SetActive(true);
        gameObject.SetActive(false);
        
    }
}
