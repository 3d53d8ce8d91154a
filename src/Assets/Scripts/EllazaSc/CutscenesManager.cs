/*
 * Awake turns off the player controller and CharacterController, then uses CallWithDelay to turn
 * both back on after a delay equal to the first cutscene's duration.
 */
using UnityEngine;
using UnityEngine.Playables;

public class CutscenesManager : MonoBehaviour
{
    [SerializeField] private PlayableDirector firstCut;
    public PlayableDirector secondCut;

    [SerializeField] private playerController controller;
    [SerializeField] private CharacterController characterController;

    private float cutSceneDuration;

    private void Awake()
    {
        controller.enabled = false;
        characterController.enabled = false;

        // PlayableDirector.duration is a double, and the cast turns it into the float delay that
        // CallWithDelay expects.
        cutSceneDuration = (float)firstCut.duration;

        this.CallWithDelay(ReturnControl, cutSceneDuration);
    }

    public void ReturnControl()
    {
        controller.enabled = true;
        characterController.enabled = true;
        Debug.Log("Back to player");
    }
}
