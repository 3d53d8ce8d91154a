/*
 * Keeps one static reference to a set of PlayableDirector timelines, covering the cut transition
 * and several enemy timelines, so other scripts can reach them.
 */
using UnityEngine;
using UnityEngine.Playables;

public class DeathsDirectors : MonoBehaviour
{
    public static DeathsDirectors instance;

    public PlayableDirector cutTransition;

    public PlayableDirector eyesEnemyTimeline;

    public PlayableDirector enemyKeyTimeline;

    public PlayableDirector DollTimeline;

    public PlayableDirector twoFacedTimeline;

    private void Awake()
    {
        // A duplicate destroys only this component, not its GameObject, and the first instance
        // stays registered.
        if (instance != null && instance != this)
        {
            Destroy(this);
        }
        else
        {
            instance = this;
        }
    }
}
