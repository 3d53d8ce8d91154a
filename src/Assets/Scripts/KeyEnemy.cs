/*
 * Adds nothing to AIEnemy; EnemyController creates it for the key enemy type.
 */
using UnityEngine;
using UnityEngine.Playables;

public class KeyEnemy : AIEnemy
{
    
}
