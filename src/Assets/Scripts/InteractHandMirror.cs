/*
 * Grants the hand mirror once: the first interaction sets hasMirror and destroys the pickup, and
 * later ones replace the prompt with errorMessage.
 */
using UnityEngine;

public class InteractHandMirror : Interactable
{
    [SerializeField] private string errorMessage;
    public GameObject playerMirror;

    protected override void Interact()
    {
        if (PlayerManager.instance == null)
        {
            Debug.LogError("No PlayerManager Found in this scene");
            return;
        }
        
        if (!PlayerManager.instance.hasMirror)
        {
            PlayerManager.instance.hasMirror = true;
            Destroy(gameObject);
        }
        else
        {
            promptMessage = errorMessage;
        }
    }
}
