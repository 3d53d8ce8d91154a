/*
 * Runs one step of the doll hide-and-seek game held in DollGame.instance. While _count is below 3,
 * each interaction moves the doll to the next waypoint, advances the index and count, and resets
 * the timer to 21. The interaction after that ends the game: it removes the timer canvas, plays
 * the scream, enables the next trigger and destroys the doll's parent.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class InteractDoll : Interactable
{
    
    private AudioSource audioSource;
    [SerializeField] private GameObject nextEventTrigger;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    protected override void Interact()
    {
        if (DollGame.instance._count < 3)
        {
            
            // The waypoint is read at index i before i is increased, so waypointList needs an
            // entry for every index reached.
            transform.position = DollGame.instance.waypointList[DollGame.instance.i].transform.position;
            transform.localRotation = DollGame.instance.waypointList[DollGame.instance.i].transform.localRotation;
            DollGame.instance.i++;
            DollGame.instance._count++;
            Debug.Log("find me again");
            DollGame.instance.timer = 21;
        }
        else
        {
            Debug.Log("Game is over === opening door now");
            DollTimer.instance.DestroyDollCanves();
            if (AudioManager.instance == null)
            {
                Debug.LogError("No PlayerManager found");
            }

            AudioManager.instance.PlayKidScream(audioSource);
            nextEventTrigger.SetActive(true);
            Destroy(gameObject.transform.parent.gameObject);
        }
    }
}
