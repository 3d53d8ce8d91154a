/*
 * Singleton that owns the player's interaction raycast and flashlight state. Start copies tuning
 * from the player asset. Each Update then lerps the light color, forces the flashlight away while
 * the mirror is equipped, runs the interaction ray, and updates normal charge and UV battery in
 * that order. Input handlers only flip the equip, on and UV flags, and the charge methods react on
 * later frames by setting targetColor and lightLerpSpeed. A normal light that drains to empty
 * stays off until charge refills to maxCharge.
 */
using System;
using UnityEngine;
using Cinemachine;
using UnityEngine.InputSystem;

public class PlayerManager : MonoBehaviour
{
    // Singleton
    public static PlayerManager instance;

    // Player Scriptable Object
    [SerializeField] private PlayerScriptableObject playerScriptableObject;

    // Player Interactions Variables
    [Header("Player Interactions")] 
    [SerializeField] [ReadOnly] private float interactDistance;
    private LayerMask interactablesMask;
    public PlayerUI playerUI { get; private set; }
    private CinemachineVirtualCamera virtualCamera;
    private AudioSource audioSource;

    // An instance of InputManager
    private InputManager inputManager;
    
    // Player Items Variables
    public int numOfKeysHeld = 0;
    [Header("Mirror")]
    public bool hasMirror;
    [SerializeField] 
    private Animator mirrorAnimator;

    // Player Flashlight Variables
    [Header("Flashlight")]
    [SerializeField] 
    private Animator flashLightAnimation;
    [SerializeField] 
    private Light flashLight;
    [ReadOnly]
    public bool hasPickedUpFlashlight;
    [SerializeField] [ReadOnly]
    private bool isFlashLightEquipped;
    public bool isFlashLightOn { get; private set; }
    public bool isUVOn { get; private set; }
    /// <summary>
    /// Factor for the per-frame color lerp; it keeps whatever value the last handler or drain step
    /// set.
    /// </summary>
    [SerializeField] [ReadOnly] 
    private float lightLerpSpeed = 1.0f;
    [Header("Light Color Lerp")] 
    private float fastLerp;
    private float slowLerp;
    private Color onColor;
    private Color offColor;
    private Color uvColor;
    [SerializeField] [ReadOnly]
    private Color targetColor;
    [Header("Charge Main Parameters")] 
    public float charge = 100f;
    public bool hasBattery;
    [SerializeField] [ReadOnly] 
    private float uvBatteryCharge = 100f;
    private float maxCharge;
    private float batteryMaxCharge;
    /// <summary>
    /// Cleared when the normal light runs dry, and set again only when charge climbs back to
    /// maxCharge; it gates whether the light can stay on.
    /// </summary>
    [SerializeField] [ReadOnly]
    private bool hasRegenerated = true;
    [Header("Charge Regen Parameters")]
    private float chargeDrain;
    private float uvChargeDrain;
    private float chargeRegen;

    private void Awake() {
        if(instance != null && instance != this) {
            Destroy(this);
        }
        else {
            instance = this;
        }
        inputManager = GetComponent<InputManager>();
        playerUI = GetComponent<PlayerUI>();
        virtualCamera = GetComponentInChildren<CinemachineVirtualCamera>();
        // Sounds play through the AudioSource on the child camera, not on the player body.
        audioSource = virtualCamera.GetComponent<AudioSource>();
    }

    private void Start() {
        // Must run before flashLight.color is set below, because offColor comes from the asset.
        ScriptableObjectsDefining();
        
        if(GameManager.instance != null) {
            hasPickedUpFlashlight = GameManager.instance.hasPickedUpFlashlight;
        }
        else {
            Debug.LogWarning("No GameManager in the scene");
            hasPickedUpFlashlight = false;
        }
        
        // Set flashlight color to off
        flashLight.color = offColor;
    }

    /// <summary>
    /// The color moves Time.deltaTime * lightLerpSpeed of the remaining gap each frame. At 60 fps
    /// with the asset defaults, slowLerp (5) closes about 8% per frame and fastLerp (1) about 1.7%.
    /// </summary>
    private void Update() {
        // Lerp between off and on color
        flashLight.color = Color.Lerp(flashLight.color, targetColor, Time.deltaTime * lightLerpSpeed);

        // Unequip flashlight when mirror is on
        if (mirrorAnimator.GetBool("isEquipped") && flashLightAnimation.GetBool("isEquipped")) {
            // The mirror takes priority: while both animators report equipped, the flashlight is
            // unequipped and all light modes are cleared.
            flashLightAnimation.SetBool("isEquipped", false);
            isFlashLightEquipped = false;
            isFlashLightOn = false;
            isUVOn = false;
            targetColor = offColor;
        }
        
        PlayerInteract();
        NormalFLModeChargeRegeneration();
        NormalFLModeChargeDrainage();
        UVDrain();
    }

    // Regenerates flashlight charge
    private void NormalFLModeChargeRegeneration() {
        if(isFlashLightOn) {
            return;
        }
        // With the default assets, 0.5 per second refills 0 to 100 in 200 s. Reaching the cap
        // clamps charge and sets hasRegenerated again; UV use does not block regeneration, since
        // it turns the normal light off.
        if(charge <= maxCharge) {
            charge += chargeRegen * Time.deltaTime;
            if(charge >= maxCharge) {
                charge = maxCharge;
                hasRegenerated = true;
            }
        }
    }
    
    // Drain flashlight charge
    private void NormalFLModeChargeDrainage() {
        if(!isFlashLightOn) {
            return;
        }
        // Only a fully recharged light drains and shows onColor; at 0.5 per second, a full 100
        // lasts 200 s.
        if(hasRegenerated) {
            targetColor = onColor;
            charge -= chargeDrain * Time.deltaTime;
            if(charge <= 0) {
                isFlashLightOn = false;
                lightLerpSpeed = slowLerp;
                targetColor = offColor;
                hasRegenerated = false;
            }
        }
        else {
            // After a drain to 0, switching the light on is undone on the next Update until
            // regeneration completes.
            isFlashLightOn = false;
            targetColor = offColor;
        }
    }
    
    // Drain UV flashlight charge
    private void UVDrain() {
        if(!isUVOn) {
            return;
        }
        // At the default 5 per second, a full battery of 100 gives 20 s of UV.
        if(hasBattery) {
            lightLerpSpeed = slowLerp;
            targetColor = uvColor;
            uvBatteryCharge -= uvChargeDrain * Time.deltaTime;
            // An empty battery hands over to the normal light and switches it on in the same step.
            if(uvBatteryCharge <= 0) {
                isUVOn = false;
                hasBattery = false;
                lightLerpSpeed = slowLerp;
                targetColor = onColor;
                isFlashLightOn = true;
            }
        }
        else {
            isUVOn = false;
        }
    }
    
    // Does the raycast system from the fps camera coordinates
    private void PlayerInteract() {
        // Clearing the prompt first makes it disappear on any frame where the ray misses or hits
        // something without an Interactable.
        playerUI.UpdateText(string.Empty);
        Ray ray = new Ray(virtualCamera.transform.position, virtualCamera.transform.forward);
        Debug.DrawRay(ray.origin, ray.direction * interactDistance);
        if (Physics.Raycast(ray, out RaycastHit hitInfo, interactDistance, interactablesMask)) {
            if (hitInfo.collider.GetComponent<Interactable>() != null) {
                Interactable interactable = hitInfo.collider.GetComponent<Interactable>();
                playerUI.UpdateText(interactable.promptMessage);
                // triggered is true only in the frame the Interact action fired, so one press
                // calls BaseInteract once.
                if (inputManager.playerActions.Interact.triggered) {
                    interactable.BaseInteract();
                }
            }
        }
    }
    
    // Recharges uv light charge
    public void RechargeUVBattery() {
        // The battery is refilled before the AudioManager check, so a missing AudioManager only
        // skips the sound.
        uvBatteryCharge = batteryMaxCharge;
        hasBattery = true;
        if(AudioManager.instance == null) {
            Debug.LogError("No AudioManager");
            return;
        }
        AudioManager.instance.PlayInsertBattery(audioSource);
    }
    
    // Assign scriptable objects data to script variables
    private void ScriptableObjectsDefining() {
        // Player interactions
        PlayerInteractionsScriptableObject playerInteractions = playerScriptableObject.playerInteractions;
        interactDistance = playerInteractions.InteractionDistance;
        interactablesMask = playerInteractions.InteractableMask;

        // Player Flashlights
        PlayerFlashlightScriptableObject playerFlashlight = playerScriptableObject.playerFlashlight;
        fastLerp = playerFlashlight.fastLerp;
        slowLerp = playerFlashlight.slowLerp;
        onColor = playerFlashlight.onColor;
        offColor = playerFlashlight.offColor;
        uvColor = playerFlashlight.uvColor;
        maxCharge = playerFlashlight.maxCharge;
        batteryMaxCharge = playerFlashlight.batteryMaxCharge;
        chargeDrain = playerFlashlight.chargeDrain;
        uvChargeDrain = playerFlashlight.uvChargeDrain;
        chargeRegen = playerFlashlight.chargeRegen;
        
    }
    
    // Equip or un-equip the flashlight
    private void OnEquipFL(InputValue value) {
        // Equipping is ignored until the flashlight has been picked up, a flag seeded from
        // GameManager in Start.
        if(!hasPickedUpFlashlight) {
            return;
        }
        
        if(!isFlashLightEquipped) {
            isFlashLightEquipped = true;
            if(!flashLightAnimation.GetBool("isEquipped")) {
                flashLightAnimation.SetBool("isEquipped", true);
            }
        }
        else {
            if(flashLightAnimation.GetBool("isEquipped")) {
                flashLightAnimation.SetBool("isEquipped", false);
            }
            // Unequipping clears both light modes, so the drain methods stop and the color fades
            // to offColor.
            lightLerpSpeed = slowLerp;
            targetColor = offColor;
            
            isFlashLightOn = false;
            isUVOn = false;
            isFlashLightEquipped = false;
        }
    }
    
    // Toggle flashlight on or off
    private void OnToggleOn(InputValue value) {
        if(isFlashLightEquipped) {
            // From fully off, only the normal mode turns on, and the drain step sets its color on
            // the next frame. Pressing again while either mode is on turns both off using
            // fastLerp.
            if (!isFlashLightOn && !isUVOn) {
                isFlashLightOn = true;
                if(AudioManager.instance == null) {
                    Debug.LogError("No AudioManager");
                    return;
                }
                AudioManager.instance.PlayFlashLightOn(audioSource);
            }
            else {
                lightLerpSpeed = fastLerp;
                targetColor = offColor;
                isFlashLightOn = false;
                isUVOn = false;
                // The state is already off here, so a missing AudioManager only loses the click
                // sound.
                if(AudioManager.instance == null) {
                    Debug.LogError("No AudioManager");
                    return;
                }
                AudioManager.instance.PlayFlashLightOff(audioSource);
            }
        }
    }
    
    // Turn UV flashlight on if there is a battery inside
    private void OnTurnUV() {
        if(isFlashLightEquipped) {
            // UV only turns on here and needs a battery. It goes off through the toggle,
            // unequipping, the mirror, or an empty battery.
            if (!isUVOn && hasBattery) {
                isUVOn = true;
                isFlashLightOn = false;
            }
        }
    }
    
    // Kill player
    private void OnKill() {
        GameManager.instance.Die(1);
    }
}
