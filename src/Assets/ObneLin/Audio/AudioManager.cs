/*
 * Plays a fixed set of clips assigned in the Inspector on whatever AudioSource the caller passes
 * in, so each sound takes the caller's position and source settings. Awake keeps one persistent
 * instance in the static field and destroys the GameObject of any later copy, so callers reach the
 * clips through AudioManager.instance. Each Play method wraps PlayOneShot with one fixed clip, so
 * overlapping calls layer on the same source instead of replacing each other.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first AudioManager to awake and kept across scene loads; later copies never
    /// overwrite it.
    /// </summary>
    public static AudioManager instance;

    [Header("Environment Audio")]
    [SerializeField] private AudioClip doorOpen;
    [SerializeField] private AudioClip lampBuzz;
    [SerializeField] private AudioClip backGround;
    [SerializeField] private AudioClip underWater;
    [SerializeField] private AudioClip waterDrop;
    [SerializeField] private AudioClip tvNoise;
    [SerializeField] private AudioClip telephoneRing;
    [SerializeField] private AudioClip ticToc;
    [SerializeField] private AudioClip box;
    [SerializeField] private AudioClip knock;
    
    [Header("Chracater Audio")]
    [SerializeField] private AudioClip heartBeat;
    [SerializeField] private AudioClip mirrorShatter;
    [SerializeField] private AudioClip insertBattery;
    [SerializeField] private AudioClip flashLightoff;
    [SerializeField] private AudioClip flashLighton;
    [SerializeField] private AudioClip steps;
    [SerializeField] private AudioClip heavyBreath;
    
    [Header("Enemy Audio")]
    [SerializeField] private AudioClip jumpScare;
    [SerializeField] private AudioClip chase;
    [SerializeField] private AudioClip movement;
    [SerializeField] private AudioClip kidScream;

    private void Awake()
    {
        // Runs before the duplicate check, so a copy is marked persistent first and then removed
        // by destroying its GameObject.
        DontDestroyOnLoad(this);
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }

    /// <summary>
    /// Plays the heavyBreath clip; there is no separate hover clip in this class.
    /// </summary>
    public void PlayHoverSound(AudioSource audioSource)
    {
        audioSource.PlayOneShot(heavyBreath);
    }

    public void PlayDoorOpen(AudioSource audioSource)
    {
        audioSource.PlayOneShot(doorOpen);
    }

    public void PlayHeartBeat(AudioSource audioSource)
    {
        audioSource.PlayOneShot(heartBeat);
    }
    
    public void PlayInsertBattery(AudioSource audioSource)
    {
        audioSource.PlayOneShot(insertBattery);
    }
    
    public void PlayMirrorShatter(AudioSource audioSource)
    {
        audioSource.PlayOneShot(mirrorShatter);
    }

    public void PlayJumpScare(AudioSource audioSource)
    {
        audioSource.PlayOneShot(jumpScare);
    }
    
    public void PlayLampBuzz(AudioSource audioSource)
    {
        audioSource.PlayOneShot(lampBuzz);
    }
    
    public void PlayFlashLightOff(AudioSource audioSource)
    {
        audioSource.PlayOneShot(flashLightoff);
    }
    
    public void PlaySteps(AudioSource audioSource)
    {
        audioSource.PlayOneShot(steps);
    }
    
    public void PlayFlashLightOn(AudioSource audioSource)
    {
        audioSource.PlayOneShot(flashLighton);
    }
    
    /// <summary>
    /// Background audio also goes through PlayOneShot, so it plays once per call and does not
    /// become the source's assigned clip.
    /// </summary>
    public void PlayBackGround(AudioSource audioSource)
    {
        audioSource.PlayOneShot(backGround);
    }
    
    public void PlayUnderWater(AudioSource audioSource)
    {
        audioSource.PlayOneShot(underWater);
    }
    
    public void PlayMovement(AudioSource audioSource)
    {
        audioSource.PlayOneShot(movement);
    }
    
    public void PlayBox(AudioSource audioSource)
    {
        audioSource.PlayOneShot(box);
    }
    
    public void PlayWaterDrop(AudioSource audioSource)
    {
        audioSource.PlayOneShot(waterDrop);
    }
    
    public void PlayChase(AudioSource audioSource)
    {
        audioSource.PlayOneShot(chase);
    }
    
    public void PlayTvNoise(AudioSource audioSource)
    {
        audioSource.PlayOneShot(tvNoise);
    }
    
    public void PlayTelephoneRing(AudioSource audioSource)
    {
        audioSource.PlayOneShot(telephoneRing);
    }
    
    public void PlayTicToc(AudioSource audioSource)
    {
        audioSource.PlayOneShot(ticToc);
    }
    
    public void PlayKnock(AudioSource audioSource)
    {
        audioSource.PlayOneShot(knock);
    }
    
    public void PlayKidScream(AudioSource audioSource)
    {
        audioSource.PlayOneShot(kidScream);
    }
}
