/*
 * On interaction, passes this portal's number to the AssignMazeRoomNum on this object or a parent.
 */
using UnityEngine;

public class InteractTeleport : Interactable
{
    public int portalNum;
    private AssignMazeRoomNum mazeRoomNumScript;

    private void Awake()
    {
        
    }

    private void Start()
    {
        mazeRoomNumScript = GetComponentInParent<AssignMazeRoomNum>();
    }

    protected override void Interact()
    {
        mazeRoomNumScript.SendPortalInfo(portalNum);
    }
}
