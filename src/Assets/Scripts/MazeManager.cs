/*
 * At Start it picks a random correct portal for each of four maze rooms, then judges each portal
 * the player takes. A correct pick moves the player to the next spawn point and raises the
 * counter. A wrong pick resets the counter to zero and sends the player back to the initial spawn
 * point. The CharacterController is off during the move, because while enabled it would override a
 * direct position change.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class MazeManager : MonoBehaviour
{
    public static MazeManager instance;
    private int mazeLevels = 4;
    private int[] mazeSequence;
    private PlayerManager playerManager;
    private CharacterController characterController;
    private Transform playerTransform;
    
    [SerializeField] private Transform initialSpawnPoint;

    [SerializeField] [ReadOnly] private int correctChoicesCounter;

    [SerializeField] private Transform winSpawnPoint;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this);
        }
        else
        {
            instance = this;
        }
    }

    private void Start()
    {
        playerManager = PlayerManager.instance;
        characterController = playerManager.GetComponent<CharacterController>();
        playerTransform = playerManager.transform;

        SetMazeSequence();
    }

    private void SetMazeSequence()
    {
        mazeSequence = new int[mazeLevels];
        for (int i = 0; i < mazeLevels; i++)
        {
            // The integer Random.Range excludes its maximum, so each room's answer is 1, 2 or 3.
            mazeSequence[i] = Random.Range(1, 4);
        }
    }

    public void GetPlayerMazeProgress(int portalNum, int roomNum, Transform nextSpawnPoint)
    {
        characterController.enabled = false;
        Transform spawnPoint;
        // roomNum indexes the sequence, so only 0 to 3 are valid. Example: with a sequence
        // {2,1,3,1}, portal 2 in room 0 counts as correct and moves the player to nextSpawnPoint.
        if (mazeSequence[roomNum] == portalNum)
        {
            correctChoicesCounter++;
            spawnPoint = nextSpawnPoint;
        }
        else
        {
            correctChoicesCounter = 0;
            spawnPoint = initialSpawnPoint;
        }
        
        // Reaching four correct picks in a row only logs a message; the player is still moved to
        // the given spawn point.
        if(correctChoicesCounter == mazeLevels)
        {
            Debug.Log("Out of maze!");
        }

        playerTransform.position = spawnPoint.position;
        playerTransform.rotation = spawnPoint.rotation;
        characterController.enabled = true;
    }
}
