/*
 * Sets the flashlight flag on PlayerManager and deactivates the pickup instead of destroying it.
 */
using UnityEngine;

public class InteractFlashlight : Interactable
{
    protected override void Interact()
    {
        PlayerManager.instance.hasPickedUpFlashlight = true;
        gameObject.SetActive(false);
    }
}
