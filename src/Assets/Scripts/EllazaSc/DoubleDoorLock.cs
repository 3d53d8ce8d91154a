/*
 * A one-time trigger: when the player enters, it sets the parent Animator to isOpen if isOpen is
 * not already set, then removes itself.
 */
using TMPro;
using UnityEngine;
using Random = System.Random;

public class DoubleDoorLock : MonoBehaviour
{
    private Animator animator;

    private void Start()
    {
        animator = GetComponentInParent<Animator>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            if (!animator.GetBool("isOpen"))
            {
                Debug.Log("closed");
                animator.SetBool("isOpen", true);
                animator.SetBool("isClose", false);
            }
            
            // The trigger is destroyed on any player entry, even when isOpen was already set.
            Destroy(gameObject);
        }
    }
}
