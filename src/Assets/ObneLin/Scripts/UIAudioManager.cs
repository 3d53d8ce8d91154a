/*
 * Keeps one persistent UI sound player that plays hover and click clips on its own assigned
 * AudioSource, reached through UIAudioManager.instance; a later copy destroys its GameObject in
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAudioManager : MonoBehaviour
{
    public static UIAudioManager instance;
    [SerializeField] private AudioSource audioSource;

    [Header("UI Audio")]
    [SerializeField] private AudioClip hoverSound;
    [SerializeField] private AudioClip clickSound;
    
    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
        DontDestroyOnLoad(this);
    }

    public void PlayHoverSound()
    {
        audioSource.PlayOneShot(hoverSound);
    }
    
    public void PlayClickSound()
    {
        audioSource.PlayOneShot(clickSound);
    }
}
