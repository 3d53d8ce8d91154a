/*
 * Shows a letter canvas and freezes player movement while it is read. Closing it plays the second
 * cutscene and calls ReturnControl after that cutscene's duration. Start reads the player's
 * components through PlayerManager.instance, so a player must already exist, and the letter canvas
 * starts hidden.
 */
using UnityEngine;

public class InteractMomLetter : Interactable
{
    [SerializeField] private Canvas letterCanvas;
    [SerializeField] private CutscenesManager cutscenesManager;

    private PlayerManager playerManager;
    private playerController controller;
    private CharacterController characterController;

    private void Start()
    {
        letterCanvas.enabled = false;
        playerManager = PlayerManager.instance;
        controller = playerManager.GetComponent<playerController>();
        characterController = playerManager.GetComponent<CharacterController>();

    }

    protected override void Interact()
    {
        letterCanvas.enabled = true;
        characterController.enabled = false;
        controller.enabled = false;
        
    }

    public void CloseLetter()
    {
        letterCanvas.enabled = false;
        cutscenesManager.secondCut.Play();
        // Clearing the prompt leaves the letter with no interaction text after it is closed.
        promptMessage = string.Empty;
        this.CallWithDelay(cutscenesManager.ReturnControl, (float)cutscenesManager.secondCut.duration);

    }
}
