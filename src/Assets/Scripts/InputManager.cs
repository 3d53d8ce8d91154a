using UnityEngine;

using UnityEngine.SceneManagement;

public class InputManager : MonoBehaviour
{
   // Inputs
   private PlayerControls playerInput;

   // PlayerActions manage player
   public PlayerControls.PlayerActions playerActions;
   
   // Called at before anything else
   private void Awake() {
      // This is built in Awake so that playerActions exists before OnEnable, which runs after it,
      // enables the actions.
      playerInput = new PlayerControls();
      playerActions = playerInput.Player;
   }
   
   //Called when the object connected to this script is active
   private void OnEnable() {
      // Input is read only while this component is enabled, and OnDisable turns it off again.
      playerActions.Enable();
   }
   
   //Called when the object connected to this script is inactive
   private void OnDisable() {
      playerActions.Disable();
   }
}
