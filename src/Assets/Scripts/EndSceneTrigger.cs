/*
 * Checks every frame until the boss object has been destroyed, then plays the end timeline once
 * and disables itself.
 */
using UnityEngine;
using UnityEngine.Playables;

public class EndSceneTrigger : MonoBehaviour
{
    [SerializeField] private GameObject boss;
    [SerializeField] private PlayableDirector endScene;

    private void Update()
    {
        if (boss == null)
        {
            endScene.Play();
            enabled = false;
        }
    }
}
