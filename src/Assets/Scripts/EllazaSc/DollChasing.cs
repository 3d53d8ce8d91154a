/*
 * Runs a hide-and-seek round over three waypoints that are shuffled at Start. Three seconds later
 * this object jumps to the first waypoint, turns on the flashlight and starts a timer. Each
 * trigger entry moves it to the next waypoint and resets the timer. After the last waypoint it
 * shows the mannequin, its glowing eyes and the mirror, puts the mirror at the final waypoint and
 * destroys itself. If 15 seconds pass with no trigger, the active scene is reloaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class DollChasing : MonoBehaviour
{
    
    [SerializeField] private Transform wayPoint_1;
    [SerializeField] private Transform wayPoint_2;
    [SerializeField] private Transform wayPoint_3;

    public List<Transform> waypointList;
    /// <summary>
    /// Index of the next waypoint to jump to, shared by dialogue and OnTriggerEnter.
    /// </summary>
    private int i;
    
    private float timer = 0f;
    private bool startTimer;

    public GameObject flashLight;

    

    public GameObject mannequin;

    public GameObject mannequinGlowingEyes;

    public GameObject mirror;

    private void Start()
    {
        
        waypointList.Add(wayPoint_1);
        waypointList.Add(wayPoint_2);
        waypointList.Add(wayPoint_3);

        // This shuffle swaps each slot with a random slot at or after it. Random.Range with ints
        // excludes the maximum, so for i = 0 with three waypoints randomIdx is 0, 1 or 2.
        for (int i = 0; i < waypointList.Count; i++)
        {
            Transform temp = waypointList[i];
            int randomIdx = Random.Range(i, waypointList.Count);
            waypointList[i] = waypointList[randomIdx];
            waypointList[randomIdx] = temp;
        }
        if (gameObject.active == true)
        {
            StartCoroutine(dialogue());
        }
        

    }

    public IEnumerator dialogue()
    {
        Debug.Log("find me if you can ..... after 3 sec");
        yield return new WaitForSeconds(3f);
        transform.position = waypointList[i].position;
        transform.rotation = waypointList[i].transform.rotation;
        i++;
        flashLight.SetActive(true);
        startTimer = true;

    }

    private void Update()
    {
        // The timer stays at zero until dialogue sets startTimer.
        if (startTimer)
        {
            timer += Time.deltaTime;
        }

        // Because OnTriggerEnter resets timer, the reload only happens after 15 seconds pass with
        // no trigger entry.
        if (timer >= 15f)
        {
            Debug.Log("your dead *****************************************");
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);

        }
        
        Debug.Log(timer);
    }

    /// <summary>
    /// Any collider counts here, because there is no tag check.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // After dialogue has used index 0, the next two entries move the object to indices 1 and
        // 2. The third entry, with i equal to 3, ends the round.
        if (i < waypointList.Count)
        {
            transform.position = waypointList[i].position;
            transform.rotation = waypointList[i].transform.rotation;
            i++;
            Debug.Log("find me again");
            timer = 0f;
        }
        else
        {
            Debug.Log("Game is over === AI Mannequin Game");
            mannequin.SetActive(true);
            mannequinGlowingEyes.SetActive(true);
            mirror.SetActive(true);
            // The mirror takes the position of the last shuffled waypoint, which is where this
            // object stood.
            mirror.transform.position = waypointList[waypointList.Count - 1].transform.position;
            Destroy(gameObject);
        }
    }
}
