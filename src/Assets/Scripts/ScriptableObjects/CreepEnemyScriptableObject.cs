/*
 * Asset holding movement and detection tuning for a creeping enemy; the field values are defaults
 * that each asset can override in the editor.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CreepEnemySciptableObject",menuName = "ScriptableObjects/CreepEnemy")]
public class CreepEnemyScriptabelObject : ScriptableObject
{
   [Header("Agent Speed")]
   public float moveSpeed = 3f;
   public float turnSpeed = 120f;
   [Header("Target")] 
   public float maxDetectionDistance = 8f;
   public float playerSightMinRange = 0.9f;
   public float maxFlashlightReachDistance = 5f;
}
