/*
 * Once the envLightStoppingEnemy flag on the sibling AICreepEnemy is false, sets the animator to
 * the closed state (isOpen false, isClose true) unless it is already there. It then latches
 * doorOpen so the check never runs again.
 */
using UnityEngine;

public class EscapeDoor : MonoBehaviour
{
    private AICreepEnemy creepEnemy;
    private bool doorOpen;
    [SerializeField] Animator animator;
    
    // Start is called before the first frame update
    void Start()
    {
        creepEnemy = GetComponent<AICreepEnemy>();
    }

    // Update is called once per frame
    void Update()
    {

        if (doorOpen == false)
        {
            if (!creepEnemy.envLightStoppingEnemy)
            {
                
                if (!animator.GetBool("isClose"))
                {
                    Debug.Log("opened");
                    animator.SetBool("isOpen", false);
                    animator.SetBool("isClose", true);
                }
                

                doorOpen = true;
            }
        }
        
    }
}
