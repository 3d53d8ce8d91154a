/*
 * Raycast layers and length that PlayerManager copies in Start for its interaction ray.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerInteractionsSciptableObject",menuName = "ScriptableObjects/PlayerObjects/PlayerInteractions")]
public class PlayerInteractionsScriptableObject : ScriptableObject
{
   public LayerMask InteractableMask;
   public float InteractionDistance = 3.0f;
}
