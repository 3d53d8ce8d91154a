using UnityEngine;

public class BossTrigger : MonoBehaviour
{
    [SerializeField] EnemyController enemyController;
    // Start is called before the first frame update
    void Start()
    {
        // Halted until something enters this trigger.
        enemyController.enemy.agent.isStopped = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Any entering collider resumes the agent, whatever its tag.
        enemyController.enemy.agent.isStopped = false;
    }
}
