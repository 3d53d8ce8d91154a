/*
 * Callers use BaseInteract, which runs the subclass's Interact override; subclasses may also
 * change promptMessage.
 */
using UnityEngine;

public abstract class Interactable : MonoBehaviour
{
    public string promptMessage;

    public void BaseInteract()
    {
        Interact();
    }

    protected virtual void Interact() {}
}
