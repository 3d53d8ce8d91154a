/*
 * Groups the interaction and flashlight assets, so PlayerManager needs only one serialized
 * reference to load both.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerSciptableObject",menuName = "ScriptableObjects/PlayerObjects/Player")]
public class PlayerScriptableObject : ScriptableObject
{
   public PlayerInteractionsScriptableObject playerInteractions;
   public PlayerFlashlightScriptableObject playerFlashlight;
}
