/*
 * Passes a portal number, plus this room's number and its next spawn point, to MazeManager's maze
 * progress tracking.
 */
using UnityEngine;

public class AssignMazeRoomNum : MonoBehaviour
{
    public int roomNum;
    public Transform nextRoomSpawnPoint;

    public void SendPortalInfo(int portalNum)
    {
        MazeManager.instance.GetPlayerMazeProgress(portalNum, roomNum, nextRoomSpawnPoint);
    }
}
