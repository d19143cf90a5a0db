/*
 * Runs the boss. Each colliding bullet removes damage from health. While health is above zero, a
 * 15-second cycle repeats: it tracks the closest player for 10 seconds, then swings across x = 0
 * for 5. At zero health isDead is set, which SafezoneRandomer polls before destroying this object.
 * Player contact calls DecreaseHealth, and the returned slot is cleared. Once no player remains,
 * the game-over trigger fires and isWin freezes all behaviour.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class SunnyController : MonoBehaviour
{
    public int health = 30;
    /// <summary>
    /// Health lost per bullet hit: 30 hits are needed at 1, or 3 once T raises it to 10.
    /// </summary>
    private int damage = 1;
    private float timer;
    private float subtimer;
    private int count;
    /// <summary>
    /// Filled once in Start by tag and read at slots 0 and 1, so two tagged players are expected; a
    /// dead player's slot becomes null.
    /// </summary>
    private GameObject[] players;
    public Animator gameoverAnim;
    public SafezoneRandomer safezoneRandomer;
    public int hardLevel;
    private bool isDead;
    /// <summary>
    /// Once true, Update does nothing, both after the players are gone and after IsWin is called.
    /// </summary>
    private bool isWin;
    private int deadCount;


    // Start is called before the first frame update
    void Start()
    {
        timer = 0;
        deadCount = 0;
        count = 0;
        isDead = false;
        isWin = false;
        players = GameObject.FindGameObjectsWithTag("Player1");
        if(players!= null) Debug.Log("found players");
        Physics2D.IgnoreLayerCollision(8 , 9); // ground & sunny
    }

    // Update is called once per frame
    void Update()
    {   
        //raise damage
         if (Input.GetKeyDown(KeyCode.T))
            {
                Debug.Log("up damage");
                damage = 10;
            }
        if(isWin != true){
            //player win
            if(health <= 0){
                Debug.Log("player win, sunny dead");
                isDead = true;
            }
            //Tracking skill
            else{
                timer += Time.deltaTime;
                if( timer < 10){
                    subtimer += Time.deltaTime;
                    if(subtimer > 1){
                        // Once per second during the first 10 seconds, the boss is pushed toward
                        // the nearest surviving player with force hardLevel; a null result means
                        // both slots are empty, which ends the game.
                        if(FindClosestPlayer() != null){
                            GetComponent<Rigidbody2D>().AddForce((FindClosestPlayer().transform.position - transform.position).normalized * hardLevel);
                            subtimer = 0;
                        }
                        else{
                            gameoverAnim.SetTrigger("gameOver");
                            isWin = true;
                        }
                    }
                }
                //Heavy Fire skill
                else if(timer >10 && timer < 15){
                    subtimer += Time.deltaTime;
                    // In the 1 to 2 second window a downward force is applied every frame, while
                    // count lets through one sideways push of 500 toward the far side of x = 0.
                    // The 2 to 3 second window does the same upward, with count allowed to reach
                    // 2.
                    if(subtimer > 1f && subtimer < 2f){
                        GetComponent<Rigidbody2D>().AddForce(Vector3.down * 100);
                        if(transform.position.x <= 0f && count < 1){
                            Debug.Log(count);
                            count ++;
                            GetComponent<Rigidbody2D>().AddForce(Vector3.right * 500);
                        }
                        else if(transform.position.x > 0 && count < 1){
                            Debug.Log(count);
                             count ++;
                            GetComponent<Rigidbody2D>().AddForce(Vector3.left * 500);
                        }
                    }
                    else if (subtimer > 2f && subtimer < 3f){
                        GetComponent<Rigidbody2D>().AddForce(Vector3.up * 100);
                        if(transform.position.x <= 0f && count < 2){
                            Debug.Log(count);
                            count ++;
                            GetComponent<Rigidbody2D>().AddForce(Vector3.right * 500);
                        }
                         if(transform.position.x > 0 && count < 2){
                            Debug.Log(count);
                             count ++;
                            GetComponent<Rigidbody2D>().AddForce(Vector3.left * 500);
                         }
                    }
                    else if (subtimer > 3f){
                        // Past 3 seconds the sub-cycle restarts, and clearing count lets both
                        // sideways pushes fire again.
                        subtimer = 0f;
                        count = 0;
                    }
                }
                //reset
                else if(timer > 15){
                    Debug.Log("10");
                    timer = 0 ;
                    subtimer = 0 ;
                    count = 0; 
                }
            }
        }
    }

    void OnCollisionEnter2D(Collision2D other) {
        if(other.gameObject.tag == "Bullet") {
            health -= damage;
            Destroy(other.gameObject);
        }
        else if(other.gameObject.tag == "Player1"){
            
            int deadIndex=  other.transform.GetComponent<PlayerController>().DecreaseHealth();
            // -1 means the player survived; 0 clears playerW, and any other index clears playerM
            // in SafezoneRandomer.
            if(deadIndex != -1){
                players[deadIndex] = null;
                if(deadIndex == 0)safezoneRandomer.playerW = null;
                else  safezoneRandomer.playerM = null;
            }
            Debug.Log(players[0] == null && players[1] == null);
            if(players[0] == null && players[1] == null){
                gameoverAnim.SetTrigger("gameOver");
                isWin = true;
            }
        }
    }

    public bool IsDead(){
        return isDead;
    }
    public void IsWin(){
        isWin = true;
    }
    private GameObject FindClosestPlayer(){
        // Slot 1 is returned as it is, so null comes back only when both slots are empty.
        if(players[0] == null){ 
            return players[1];
        }
        else if(players[1] == null){
            return players[0];
        }
        else{
            // Squared distances order the players the same as true distances. For example, with
            // the boss at the origin, player 0 at (3,4) gives 25 and player 1 at (1,1) gives 2, so
            // player 1 is returned; ties return player 0.
            float first = Mathf.Pow(players[0].transform.position.x - transform.position.x, 2) + Mathf.Pow(players[0].transform.position.y - transform.position.y, 2);
            float second = Mathf.Pow(players[1].transform.position.x - transform.position.x, 2) + Mathf.Pow(players[1].transform.position.y - transform.position.y, 2);
            if(first > second) return players[1];
            else return players[0];
        }
        
    }
}
