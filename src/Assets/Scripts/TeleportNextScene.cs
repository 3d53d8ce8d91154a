/*
 * Interactable that asks ScenesManager to load the next scene when used.
 */
using UnityEngine;

public class TeleportNextScene : Interactable
{
   protected override void Interact() {
      ScenesManager.instance.LoadNextScene();
   }
}
