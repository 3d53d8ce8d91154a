/*
 * Drives one enemy by creating a plain AIEnemy subclass from the Inspector type in Awake and
 * passing Unity's lifecycle calls to it. Each frame, eyes and boss enemies check sight, the boss
 * alone also checks light and stun, and every type then runs detection and state switching.
 * Entering its trigger hands the collider to the enemy's KillPlayer with a death timeline ID that
 * matches GameManager.Die's cases.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public enum EnemyType
    {
        KeyEnemy,
        EyesEnemy,
        BossEnemy
    }

    public AIEnemy enemy;
    public int killCount = 1;
    public EnemyType enemyType = EnemyType.EyesEnemy;

    [Header("Patrolling Area")]
    public float range;
    public Transform centrePoint;

    [Header("Enemy Detection")]
    public Transform eyes;

    [Header("Enemy Death")]
    private AudioSource audioSource;
    public ParticleSystem deathPart;
    public GameObject rig;
    public SkinnedMeshRenderer mesh;
    /// <summary>
    /// 1 for key, 0 for eyes, 3 for boss, the same IDs Die uses to choose a timeline.
    /// </summary>
    private int deathTimelineNum;
    private void Awake()
    {
        switch (enemyType)
        {
            case EnemyType.KeyEnemy:
                enemy = new KeyEnemy();
                deathTimelineNum = 1;
                break;
            case EnemyType.EyesEnemy:
                enemy = new EyesEnemy();
                deathTimelineNum = 0;
                break;
            case EnemyType.BossEnemy:
                enemy = new BossEnemy();
                deathTimelineNum = 3;
                break;
        }

        // Runs after the switch so the new enemy object exists before it reads components from
        // this controller.
        enemy.DefiningVariablesInAwake(this);
    }

    private void Start()
    {
        enemy.DefiningVariablesInStart(this);
        audioSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
        if (enemyType == EnemyType.EyesEnemy || enemyType == EnemyType.BossEnemy)
        {
            enemy.CheckPlayerEyeSight(this, eyes);
        }

        if (enemyType == EnemyType.BossEnemy)
        {
            enemy.CheckPlayerLightDirection(eyes, this);
            enemy.GettingStunned(this);
        }

        enemy.DetectingThePlayer(this, eyes);
        enemy.SwitchingEnemyStates(this, centrePoint, range);
    }

    private void OnTriggerEnter(Collider other)
    {
        enemy.KillPlayer(other, deathTimelineNum);
    }

    /// <summary>
    /// Stops the agent, plays the death particles and hides the mesh and rig at once, then removes
    /// the object after the particles' main duration; with a 2 s duration it is destroyed 2 s
    /// later.
    /// </summary>
    public void KillMannequin()
    {
        enemy.agent.isStopped = true;
        deathPart.Play();
        mesh.enabled = false;
        if (rig != null)
        {
            rig.gameObject.SetActive(false);
        }

        this.CallWithDelay(Destroy, deathPart.main.duration);
    }

    /// <summary>
    /// This parameterless overload lets the method be passed to CallWithDelay; inside, it calls
    /// Object.Destroy on the whole GameObject.
    /// </summary>
    private void Destroy()
    {
        Destroy(gameObject);
    }
    
}
