using UnityEngine;

/// <summary>
/// This goes on the gameobject which will be the initial checkpoint in a game
/// </summary>

public class InitialCheckpoint : MonoBehaviour
{
    public static InitialCheckpoint instance;
    private void Awake()
    {
        // The last checkpoint to wake wins; instance is never cleared.
        instance = this;
    }

    void Start()
    {
        SetInitailPoint();
    }

    /// <summary>
    /// Called from Start and from GameManager on scene load. Returns when the scene has no initial
    /// checkpoint.
    /// </summary>
    public static void SetInitailPoint()
    {
        if (instance == null)
        {
            return;
        }
        
        GameManager.instance.SetInitialCheckpoint(instance.gameObject.transform);
    }
}
