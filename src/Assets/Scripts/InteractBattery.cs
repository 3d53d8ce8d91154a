/*
 * Picks up a UV battery: with none held it recharges through PlayerManager and removes the pickup;
 * otherwise the prompt switches to errorMessage.
 */
using UnityEngine;

public class InteractBattery : Interactable
{
    [SerializeField] private string errorMessage;
    protected override void Interact()
    {
        if (PlayerManager.instance == null)
        {
            Debug.LogError("No PlayerManager Found in this scene");
            return;
        }

        if (!PlayerManager.instance.hasBattery)
        {
            PlayerManager.instance.RechargeUVBattery();
            Destroy(gameObject);
        }
        else
        {
            promptMessage = errorMessage;
        }
    }
}
