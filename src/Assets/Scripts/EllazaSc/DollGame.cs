/*
 * Runs the doll game. Start shuffles six waypoints, finds the player through PlayerManager and
 * plays the opening cutscene with player movement and the virtual camera turned off. When a delay
 * equal to the cutscene's duration has passed, GameStarting gives control back, turns on the
 * flashlight, places this object at the first shuffled waypoint and starts a countdown. Update
 * lowers timer and, once it drops below zero, clears the DollTimer text and calls
 * GameManager.Die(2). The static instance lets DollTimer read timer.
 */
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class DollGame : MonoBehaviour
{
    [SerializeField] private PlayableDirector dollStartCutscene;
    
    [SerializeField] private Transform waypoint_1;
    [SerializeField] private Transform waypoint_2;
    [SerializeField] private Transform waypoint_3;
    [SerializeField] private Transform waypoint_4;
    [SerializeField] private Transform waypoint_5;
    [SerializeField] private Transform waypoint_6;

    /// <summary>
    /// Counts waypoint placements. GameStarting increments it together with i.
    /// </summary>
    public int _count;
    public List<Transform> waypointList;
    public int i;
    
    /// <summary>
    /// Seconds left in the countdown. DollTimer shows this value every frame.
    /// </summary>
    public float timer = 20;
    
    private bool startTimer;

    [SerializeField] private GameObject flashlight;

    /// <summary>
    /// The countdown ends once timer falls below this value, which is zero.
    /// </summary>
    private float dieTime = 0;

    public Canvas timerCanves;
    
    public static DollGame instance;

    public AudioClip dialogue;
    public AudioClip serachingSound;
    
    private bool flag;
    
    private GameObject player;
    private CinemachineVirtualCamera virtualCamera;

    private void Awake()
    {
        // Only the first instance registers. A later instance still runs but is not reachable
        // through instance.
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        waypointList.Add(waypoint_1);
        waypointList.Add(waypoint_2);
        waypointList.Add(waypoint_3);
        waypointList.Add(waypoint_4);
        waypointList.Add(waypoint_5);
        waypointList.Add(waypoint_6);
        
        // Swaps each slot with a random slot at or after it, because the int Random.Range excludes
        // Count. The loop variable shadows the field i.
        for (int i = 0; i < waypointList.Count; i++)
        {
            Transform temp = waypointList[i];
            int randomIdx = Random.Range(i, waypointList.Count);
            waypointList[i] = waypointList[randomIdx];
            waypointList[randomIdx] = temp;
        }

        // With no PlayerManager this returns before the cutscene, so the countdown never starts.
        if (PlayerManager.instance == null)
        {
            Debug.LogError("player not found");
            return;
        }
        player = PlayerManager.instance.gameObject;
        // The player's virtual camera is the one turned off during the cutscene.
        virtualCamera = player.GetComponentInChildren<CinemachineVirtualCamera>();
        
        CutsceneStarting();
    }

    private void Update()
    {
        if (startTimer)
        {
            timer -= Time.deltaTime;
            // For example, starting from 20, this fires on the first frame after 20 seconds of
            // counting.
            if (timer < dieTime)
            {
                if (GameManager.instance == null)
                {
                    Debug.LogError("no game manager in the scene");
                    return;
                }
                // Clears the countdown text through DollTimer's static instance before Die is
                // called.
                DollTimer.instance.timerText.text = string.Empty;
                GameManager.instance.Die(2);
            }
        }
    }

    void CutsceneStarting()
    {
        // Both the movement script and the CharacterController are turned off, so the player
        // cannot move during the cutscene.
        player.GetComponent<playerController>().enabled = false;
        player.GetComponent<CharacterController>().enabled = false;
        virtualCamera.enabled = false;
        
        dollStartCutscene.Play();
        
        // The delay equals the timeline length, so GameStarting runs once a full playback of the
        // cutscene could have finished.
        this.CallWithDelay(GameStarting, (float)dollStartCutscene.duration);
    }

    void GameStarting()
    {
        player.GetComponent<playerController>().enabled = true;
        player.GetComponent<CharacterController>().enabled = true;
        
        virtualCamera.enabled = true;
        
        flashlight.SetActive(true);
        // Places the doll at the first shuffled waypoint, then advances the index.
        transform.position = waypointList[i].transform.position;
        transform.localRotation = waypointList[i].transform.localRotation;
        i++;
        _count++;
        Debug.Log("find me again");
        
        startTimer = true;
    }
}
