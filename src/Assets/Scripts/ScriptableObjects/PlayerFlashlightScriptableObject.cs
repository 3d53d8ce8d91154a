/*
 * Flashlight tuning that PlayerManager reads once in Start: charge caps, per-second drain and
 * regen rates, color lerp factors, and the on, off and UV colors.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerFlashlightSciptableObject",menuName = "ScriptableObjects/PlayerObjects/PlayerFlashlight")]
public class PlayerFlashlightScriptableObject : ScriptableObject
{
   [Header("Flashlight Charge")] 
   public float maxCharge = 100f;
   public float batteryMaxCharge = 100f;
   /// <summary>
   /// Rates are multiplied by Time.deltaTime, so 0.5 empties a charge of 100 in 200 seconds.
   /// </summary>
   [Range(0,50)]
   public float chargeDrain = 0.5f;
   [Range(0,50)]
   public float uvChargeDrain = 5f;
   [Range(0,50)]
   public float chargeRegen = 0.5f;
   [Header("Light Color Lerp Speed")] 
   public float fastLerp = 1.0f;
   public float slowLerp = 5.0f;
   [Header("Light Color Selection")] 
   public Color onColor = Color.white;
   public Color offColor = Color.black;
   public Color uvColor = Color.magenta;
}
