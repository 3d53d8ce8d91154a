/*
 * Toggles the door with two animator flags: isOpen false opens it; otherwise, if isClose is false,
 * it closes. The door sound then plays whether or not either branch ran.
 */
using UnityEngine;

public class InteractDoor : Interactable
{
    private Animator animator;
    private AudioSource audioSource;
    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
    }

    protected override void Interact()
    {
        if (animator.GetBool("isOpen") == false)
        {
            Debug.Log("closed");
            animator.SetBool("isOpen", true);
            animator.SetBool("isClose", false);
        }
        else if (!animator.GetBool("isClose"))
        {
            Debug.Log("opened");
            animator.SetBool("isOpen", false);
            animator.SetBool("isClose", true);
        }

        if (AudioManager.instance == null)
        {
            Debug.LogError("No AudioManager");
            return;
        }

        AudioManager.instance.PlayDoorOpen(audioSource);
    }
}
