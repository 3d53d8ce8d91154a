/*
 * Keeps checkpoint data across scene loads and uses it to spawn the player prefab, then handles
 * death by freezing the player, playing death timelines and reloading the scene. It survives loads
 * and listens to sceneLoaded; on each load it refreshes ScenesManager's scene, lets
 * InitialCheckpoint register the new scene's start point, and spawns a player only in the gameplay
 * build index. Die clears playerInstantiated and schedules the reload, so the next OnSceneLoaded
 * spawns a fresh player at the saved checkpoint.
 */
using UnityEngine;

/// <summary>
/// This script stores the players location so it can load the player at the right location.
/// It also has a variable for storing the player's inital spawnpoint.
/// No need to store values between the main menu and game, as this object only exists when you are in the game itself
/// </summary> 

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Holds the first GameManager; a duplicate returns from Awake before subscribing to
    /// sceneLoaded.
    /// </summary>
    public static GameManager instance;

    // The ids that Die's switch documents
    public enum CauseOfDeath
    {
        DEFAULT,
        MANEQUIN_FOOT
    }

    /// <summary>
    /// gameplayScene is the build index SpawnPlayer compares with; in any other scene no player is
    /// created.
    /// </summary>
    [Header("Save Data")]
    [SerializeField] private int gameplayScene = 2;
    
    /// <summary>
    /// Re-pointed on every load by InitialCheckpoint, because the previous scene's transform is
    /// gone; only used for the first spawn.
    /// </summary>
    public Transform initialCheckpoint;
    public Vector3 lastKnownCheckpointForward;
    /// <summary>
    /// Vector3.zero means no checkpoint reached yet, so a checkpoint exactly at the world origin
    /// also spawns the player at initialCheckpoint.
    /// </summary>
    public Vector3 lastKnownCheckpointPosition;
    
    /// <summary>
    /// player is the prefab to instantiate; the spawned copy is not kept here, and Die reaches it
    /// through PlayerManager.instance.
    /// </summary>
    [Header("Player's save data")]
    [SerializeField]private GameObject player;

    /// <summary>
    /// Written by UpdateLastKnownCheckpoint and kept across reloads because this object persists.
    /// </summary>
    public bool hasPickedUpFlashlight;
    /// <summary>
    /// Guards against a second spawn; Die clears it so the reloaded scene spawns again.
    /// </summary>
    private bool playerInstantiated;

    /// <summary>
    /// Destroy(this) removes only this component from a duplicate, and the return keeps that copy
    /// from adding a second OnSceneLoaded handler.
    /// </summary>
    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }
        else
        {
            instance = this;
        }
        DontDestroyOnLoad(this);
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void SpawnPlayer()
    {
        // Both must hold to skip: if the flag is set but PlayerManager.instance is null, a new
        // player is still spawned.
        if (playerInstantiated && PlayerManager.instance != null)
        {
            Debug.Log("Player is here");
            return;
        }
        
        if (ScenesManager.instance.currentScene.buildIndex == gameplayScene)
        {
            // The cursor is hidden whenever the gameplay scene loads, even when the
            // missing-checkpoint error below stops the spawn.
            Cursor.visible = false;
            if (initialCheckpoint == null)
            {
                Debug.LogError("No inital checkpoint has been set for the player");
                return;
            }

            // Example: with no checkpoint saved, the position is (0,0,0), so the player appears at
            // initialCheckpoint with its rotation.
            if (lastKnownCheckpointPosition == Vector3.zero)
            {
                Instantiate(player, initialCheckpoint.position, initialCheckpoint.rotation);
                playerInstantiated = true;
                Debug.Log("First Checkpoint");
            }
            else
            {
                // Spawned with identity rotation, then turned to the saved forward; a forward of
                // (0,0,-1) makes the player face -Z.
                var player = Instantiate(this.player, lastKnownCheckpointPosition, Quaternion.identity);
                player.transform.forward = lastKnownCheckpointForward;
                playerInstantiated = true;
                Debug.Log($"Spawning at {lastKnownCheckpointPosition}");
            }
        }
        else
        {
            Debug.Log($"Not spawning player because current scene is {ScenesManager.instance.currentScene.name}");
        }
    }

    /// <summary>
    /// Always overwrites the saved position, forward and flag; only the log depends on the position
    /// changing. Callers that omit hasFlashLight reset the flag to false.
    /// </summary>
    public void UpdateLastKnownCheckpoint(Transform newCheckpoint, bool hasFlashLight = false)
    {
        if (lastKnownCheckpointPosition != newCheckpoint.position)
        {
            Debug.Log($"Last known checpoint is now {newCheckpoint.name}");
        }
        lastKnownCheckpointPosition = newCheckpoint.position;
        lastKnownCheckpointForward = newCheckpoint.forward;
        hasPickedUpFlashlight = hasFlashLight;
    }

    public void SetInitialCheckpoint(Transform initialPoint) => initialCheckpoint = initialPoint;
    
    /// <summary>
    /// Does nothing unless a player was spawned and both DeathsDirectors and PlayerManager exist.
    /// The player's camera, movement scripts and prompt canvas are switched off so nothing moves
    /// during the timeline.
    /// </summary>
    public void Die(int deathAnimationID)
    {
        //if player isn't instaniated, there is no point.
        if (!playerInstantiated)
        {
            return;
        }
        
        if (!DeathsDirectors.instance || PlayerManager.instance == null)
            return;
        
        DeathsDirectors scriptDeathDirectors = DeathsDirectors.instance;
        PlayerManager playerManager = PlayerManager.instance;

        playerController playerCntrl = playerManager.GetComponent<playerController>();
        CharacterController characterController = playerManager.GetComponent<CharacterController>();
        var playerCamera = playerManager.GetComponentInChildren<Cinemachine.CinemachineVirtualCamera>();
        var promptUI = PromptMessage.instance.transform.parent.GetComponent<Canvas>();
        
        playerCamera.enabled = false;
        playerCntrl.enabled = false;
        characterController.enabled = false;
        
        // Clears the prompt text and hides its whole canvas for the rest of the death sequence.
        playerManager.playerUI.UpdateText(string.Empty);
        promptUI.enabled = false; 
        
        // Fallback delay in seconds, used when the chosen timeline is unassigned or the ID is
        // unknown.
        double deathPeriod = 3d; //So the game doesn't break, in case below fails
        
        //Activate Cut transition timeline before each death timeline
        if (scriptDeathDirectors.cutTransition == null)
        {
            Debug.LogError("No Director assigned to " + nameof(scriptDeathDirectors.cutTransition));
        }
        else
        {
            // The cut transition's own length is not added; the reload delay comes only from the
            // death timeline below.
            scriptDeathDirectors.cutTransition.Play();
        }
        
        // IDs: 0 eyes, 1 key, 2 doll, 3 boss; EnemyController passes 0, 1 or 3. Example: ID 2 with
        // a 5.5 s DollTimeline reloads 5.5 s later.
        switch (deathAnimationID)
        {
            //Eye Enemy
            case 0:
                if (scriptDeathDirectors.eyesEnemyTimeline == null)
                {
                    Debug.LogError("No Director assigned to " + nameof(scriptDeathDirectors.eyesEnemyTimeline));
                }
                else
                {
                    deathPeriod = scriptDeathDirectors.eyesEnemyTimeline.duration;
                    scriptDeathDirectors.eyesEnemyTimeline.Play();
                }
                break;
            
            //Key Enemy
            case 1:
                
                if (scriptDeathDirectors.enemyKeyTimeline == null)
                {
                    Debug.LogError("No Director assigned to " + nameof(scriptDeathDirectors.enemyKeyTimeline));
                }
                else
                {
                    deathPeriod = scriptDeathDirectors.enemyKeyTimeline.duration;
                    scriptDeathDirectors.enemyKeyTimeline.Play();
                }
                break;
            
            //Doll Enemy
            case 2:
                if (scriptDeathDirectors.DollTimeline == null)
                {
                    Debug.LogError("No Director assigned to " + nameof(scriptDeathDirectors.DollTimeline));
                }
                else
                {
                    deathPeriod = scriptDeathDirectors.DollTimeline.duration;
                    scriptDeathDirectors.DollTimeline.Play();
                }
                break;
            
            //Boss Enemy
            case 3:
                if (scriptDeathDirectors.twoFacedTimeline == null)
                {
                    Debug.LogError("No Director assigned to " + nameof(scriptDeathDirectors.twoFacedTimeline));
                }
                else
                {
                    deathPeriod = scriptDeathDirectors.twoFacedTimeline.duration;
                    scriptDeathDirectors.twoFacedTimeline.Play();
                }
                break;
            
            default:
                Debug.LogError("No death timeline is assigned to the following ID " + deathAnimationID);
                break;
        }
        
        // Cleared before the reload so SpawnPlayer on the next load does not return early.
        playerInstantiated = false;
        
        Debug.Log("Player has died");
        
        ScenesManager.instance.ReloadScene((float)deathPeriod);
    }

    /// <summary>
    /// SetScene runs first so SpawnPlayer checks the new scene's build index, and SetInitailPoint
    /// runs before spawning so initialCheckpoint points at the new scene's transform.
    /// </summary>
    private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        Debug.Log("Scene has been loaded");
        ScenesManager.instance.SetScene();
        InitialCheckpoint.SetInitailPoint();
        SpawnPlayer();
    }
}
