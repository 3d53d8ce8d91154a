/*
 * Casts a 10-unit ray forward from this light against layerMask. Once the ray has stayed on a
 * target for more than 1.5 seconds, it destroys the hit object, clears PlayerManager's hasMirror,
 * resets the timer and turns its own light off. Any frame the ray misses resets the timer. Start
 * takes the parent object as playerMirror, but returns before that step when no PlayerManager
 * exists.
 */
using UnityEngine;

public class _test : MonoBehaviour
{
    [SerializeField] LayerMask layerMask;

    public GameObject playerMirror;
    
    private float timer;

    private Light ourLight;
    
    // Start is called before the first frame update
    void Start()
    {
        ourLight = GetComponent<Light>();
        
        if(PlayerManager.instance == null)
        {
            Debug.LogError("No PlayerManager Found in this scene");
            return;
        }
        
        playerMirror = transform.parent.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        Debug.Log(timer);
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out RaycastHit hit, 10.0f, layerMask.value))
        {
            Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * hit.distance, Color.green);
            
            if (timer > 1.5)
            {
                Destroy(hit.collider.gameObject);
                if(PlayerManager.instance == null)
                {
                    Debug.LogError("No PlayerManager Found in this scene");
                    return;
                }
                PlayerManager.instance.hasMirror = false;
                timer = 0;
                ourLight.intensity = 0;
            }
        }
        else
        {
            timer = 0;
            Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * 10.0f, Color.red);

        }
        
    }
}
