/*
 * Waits for the boss's SunnyController to report death, then spawns one random safe zone, destroys
 * the boss and starts an on-screen countdown. Twelve seconds later the game-over trigger is set
 * unless the next stage has begun. If the surviving players stay inside the zone's bounds for more
 * than 2 seconds in total, the next scene in build order loads. SunnyController nulls playerW and
 * playerM as players die, which picks the branch used here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SafezoneRandomer : MonoBehaviour
{
    public GameObject[] safeZones;
    public GameObject boss; 
    public GameObject playerW;
    public GameObject playerM;
    public Text timeCountDown;
    public Animator gameoverAnim;
    
    /// <summary>
    /// Null until the boss dies, which keeps all three arrival checks false before then.
    /// </summary>
    private GameObject safeZone = null;
    private int pos;
    private int count;

    /// <summary>
    /// True until the zone is spawned, so spawning happens once even while IsDead keeps returning
    /// true.
    /// </summary>
    private bool notGen;
    private bool startTimer;
    private bool nextStage;
    private float timer;
    private float subTimer;
    private float timerForNextStage;
    // Start is called before the first frame update
    void Start()
    {
        Physics2D.IgnoreLayerCollision(10, 12); //W & Sunny bullet
        Physics2D.IgnoreLayerCollision(10, 13); // W & Enemy bullet
        Physics2D.IgnoreLayerCollision(12, 13); // M & Enemy
        Physics2D.IgnoreLayerCollision(11, 13); //M & Sunny bullet
        Physics2D.IgnoreLayerCollision(8, 13); //ground & Enemy bullet
        Physics2D.IgnoreLayerCollision(10, 14); //W & ending zone
        notGen = true;
        timer = 0;
        subTimer =0;
        timerForNextStage = 0;
        // Countdown shown on screen; it drops by one each time subTimer passes one second and
        // stays at 0, going 10, 9, and so on down to 0.
        count = 10;
        timeCountDown.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {   
        if(boss != null && boss.GetComponent<SunnyController>().IsDead() && notGen){
            safeZone = Instantiate(safeZones[Random.Range(0, safeZones.Length)]);
            startTimer = true;
            notGen = false;
            timeCountDown.enabled = true;
            Debug.Log("boss dead animate");
            // The boss is destroyed immediately and nulled, so on later frames the first condition
            // stops at the null check.
            DestroyImmediate(boss);
            boss = null;
        }
        
        if(startTimer){
            timer += Time.deltaTime;
            subTimer += Time.deltaTime;
            if(subTimer > 1f){
                if(count >= 1){
                    count--;
                }
                timeCountDown.text = count.ToString();
                // Resetting to 0 drops the overshoot past one second, so each tick lasts slightly
                // more than a second.
                subTimer = 0f;
            }
        }
        
        //lose
        if(timer > 12f && !nextStage){
            Debug.Log("remove items");
            // Set on every frame after 12 seconds, not once, until nextStage becomes true.
            gameoverAnim.SetTrigger("gameOver");
        }

        
        //next stage
        if(playerW != null && playerM == null && safeZone != null && playerW.transform.position.x >= (safeZone.transform.position.x - 1.5) && playerW.transform.position.x <= (safeZone.transform.position.x + 1.5) && playerW.transform.position.y >= (safeZone.transform.position.y - 1.5) && playerW.transform.position.y <= (safeZone.transform.position.y + 1.5)){
            Debug.Log("W in");
            // Never reset, so time spent inside adds up across separate visits to the zone.
            timerForNextStage+= Time.deltaTime;
            if(timerForNextStage > 2f){
                Debug.Log("next stage");
                nextStage = true;
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
            }
        }
        else if(playerW == null && playerM != null && safeZone != null && playerM.transform.position.x >= (safeZone.transform.position.x - 1.5) && playerM.transform.position.x <= (safeZone.transform.position.x + 2) && playerM.transform.position.y >= (safeZone.transform.position.y - 1.5) && playerM.transform.position.y <= (safeZone.transform.position.y + 1.5)){
            // M's horizontal window reaches 2 units right of the zone centre instead of 1.5; with
            // the zone at x=4, M counts as inside from 2.5 to 6.
            Debug.Log("M in");
            timerForNextStage+= Time.deltaTime;
            if(timerForNextStage > 2f){
                Debug.Log("next stage");
                nextStage = true;
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
            }
        }
        else if(playerW != null && playerM != null && safeZone != null && playerW.transform.position.x >= (safeZone.transform.position.x - 1.5) && playerW.transform.position.x <= (safeZone.transform.position.x + 1.5) && playerW.transform.position.y >= (safeZone.transform.position.y - 1.5) && playerW.transform.position.y <= (safeZone.transform.position.y + 1.5) 
            && playerM.transform.position.x >= (safeZone.transform.position.x - 1.5) && playerM.transform.position.x <= (safeZone.transform.position.x + 2) && playerM.transform.position.y >= (safeZone.transform.position.y - 1.5) && playerM.transform.position.y <= (safeZone.transform.position.y + 1.5)){
            // With both players alive, both must be inside their windows on the same frame for
            // time to count.
            Debug.Log("hi");
            timerForNextStage+= Time.deltaTime;
            if(timerForNextStage > 2f){
                Debug.Log("next stage");
                nextStage = true;
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
            }
        }

    }
}
