/*
 * Interactable subclass with no members of its own; all of its behaviour is inherited.
 */
using UnityEngine;

public class InteractDoubleDoor : Interactable
{
    
}
