using UnityEngine;

/// <summary>
/// Update also runs in the editor, so CheckRange and its logging run while editing too.
/// </summary>
[ExecuteInEditMode]
public class InteractPEnemy : Interactable
{
    private Vector3 objectForward;
    private Vector3 objectToMirror;

    public bool inTrapRange = false;

    public bool canBePushed = false;
    
    private Transform nearByMirror = null;


    /// <summary>
    /// Logic for interaction
    /// </summary>
    void Update()
    {
        CheckRange();
    }

    /// <summary>
    /// Destroy the object when it can be pushed
    /// </summary>
    protected override void Interact()
    {
        // Interaction is ignored unless CheckRange found the mirror ahead.
        if (!canBePushed) return;
        Destroy(gameObject);
    }
    
    void CheckRange()
    {
        // check if the mannequin is in the range of the mirror
        promptMessage = string.Empty;
        // The prompt is cleared first so it stays empty out of range. canBePushed keeps its last
        // value in that case.
        if (!inTrapRange || nearByMirror == null) return;
        
        objectForward = transform.forward;
        objectToMirror = nearByMirror.position - transform.position;
        // A dot product of at least 0 means the mirror lies within 90 degrees of this object's
        // forward.
        if (Vector3.Dot(objectForward, objectToMirror) >= 0)
        {
            canBePushed = true;
            promptMessage = "Push using F";
            Debug.Log("In front of mirror");
        }
        else
        {
            Debug.Log("behind of mirror");
            canBePushed = false;
            promptMessage = string.Empty;
        }
        
    }

    /// <summary>
    /// Set in trap range
    /// </summary>
    /// <param name = "inRange" ></param>
    public void SetInTrapRange(bool inRange) { inTrapRange = inRange; }
    
    /// <summary>
    /// Set mirror transform
    /// </summary>
    /// <param name = "transform" ></param>
    public void SetNearByMirror(Transform transform) { nearByMirror = transform; }
}
