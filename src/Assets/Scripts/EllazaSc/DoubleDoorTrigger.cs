/*
 * Gates a double door on keys that PlayerManager holds, copied into this component every frame.
 * With zero keys required, entering sets the Animator's isClose state, leaving sets isOpen, and
 * the trigger stays. Otherwise, entering with enough keys sets isClose, takes the keys away,
 * clears both doors' prompt messages and destroys the trigger.
 */
using UnityEngine;

public class DoubleDoorTrigger : MonoBehaviour
{
    private Animator animator;
    [SerializeField] private int numOfNeededKeys;
    private int numOfKeysHeld;

    [SerializeField] private InteractDoubleDoor firstDoor;
    [SerializeField] private InteractDoubleDoor secondDoor;
    
    private void Start()
    {
        animator = GetComponentInParent<Animator>();
        
        // This check only logs. Update still reads PlayerManager.instance every frame.
        if (PlayerManager.instance == null)
        {
            Debug.LogError("No GameManager in this scene");
            return;
        }
    }

    private void Update()
    {
        numOfKeysHeld = PlayerManager.instance.numOfKeysHeld;
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Triggered");
        // A free door works for any collider, with no tag check.
        if (numOfNeededKeys == 0)
        {
            if (!animator.GetBool("isClose"))
            {
                Debug.Log("opened");
                animator.SetBool("isOpen", false);
                animator.SetBool("isClose", true);
            }

            Debug.Log("Free access");
            return;
        }

        // For example, needing 2 keys while holding 3 passes and leaves 1 on PlayerManager.
        // Holding only 1 does nothing, and the trigger stays for a later attempt.
        if (numOfNeededKeys <= numOfKeysHeld)
        {
            if (!animator.GetBool("isClose"))
            {
                Debug.Log("opened");
                animator.SetBool("isOpen", false);
                animator.SetBool("isClose", true);
            }
            Debug.Log("paid");
            // The keys are taken from PlayerManager itself. numOfKeysHeld catches up on the next
            // Update.
            PlayerManager.instance.numOfKeysHeld -= numOfNeededKeys;
            firstDoor.promptMessage = string.Empty;
            secondDoor.promptMessage = string.Empty;
            Destroy(gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Only free doors revert on exit, because a paid trigger has already been destroyed.
        if (numOfNeededKeys == 0 && !animator.GetBool("isOpen"))
        {
            Debug.Log("closed");
            animator.SetBool("isOpen", true);
            animator.SetBool("isClose", false);
        }
    }
}
