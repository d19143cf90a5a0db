/*
 * Reads this player's configured keys each frame to jump, drop, step sideways and fire one of four
 * projectile prefabs. Each projectile is parented under a shared container and told the current
 * facing. DecreaseHealth is called by SunnyController on contact, updates the health label and,
 * when health reaches zero, destroys the player and returns which one died.
 */
using UnityEngine.UI;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private float speed = 0.1f;
    private  AudioSource audios;
    public AudioClip[] audioClips;
    public int health = 5;
    public int pos = 0; //0 left 1 right
    public KeyCode up;
    public KeyCode down;
    public KeyCode left;
    public KeyCode right;
    public KeyCode skill1;
    public KeyCode skill2;
    public KeyCode skill3;
    public KeyCode skill4;
    public GameObject bullet1;
    public GameObject bullet2;
    public GameObject bullet3;
    public GameObject bullet4;
    public GameObject bulletsContainer;
    public Text healthText;
    public Animator playerAnim;
    
    // Start is called before the first frame update
    void Start()
    {
        audios = transform.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyDown makes each press apply one push, 320 upward or 100 downward, rather than a
        // force held while the key is down.
        if (Input.GetKeyDown(up))
        {
            GetComponent<Rigidbody2D>().AddForce(Vector3.up * 320);
        }

        if (Input.GetKeyDown(down))
        {
            GetComponent<Rigidbody2D>().AddForce(Vector3.down * 100);
        }

        if (Input.GetKey(left))
        {
            // Side movement writes the position directly, outside the Rigidbody2D, moves 0.1 units
            // per frame and pins z to -0.1.
            transform.position = new Vector3 (transform.position.x - speed, transform.position.y, -0.1f);
            pos = 0;

        }

        if (Input.GetKey(right))
        {
            transform.position = new Vector3 (transform.position.x + speed, transform.position.y, -0.1f);
            pos = 1; 
           
        }

        // Skill keys use clips 0 to 3 in order, so audioClips needs at least four entries.
        if (Input.GetKeyDown(skill1))
        {
            audios.PlayOneShot(audioClips[0]);
            GameObject bullet01 = Instantiate(bullet1); 
            bullet01.transform.parent = bulletsContainer.transform;
            bullet01.transform.position = transform.position;
            // The projectile starts at the player's position and receives pos, the last side moved
            // toward.
            bullet01.GetComponent<BulletController>().SetPos(pos);
        }

        if (Input.GetKeyDown(skill2))
        {
            audios.PlayOneShot(audioClips[1]);
            GameObject bullet02 = Instantiate(bullet2); 
            bullet02.transform.parent = bulletsContainer.transform;
            bullet02.transform.position = transform.position;
            bullet02.GetComponent<BulletController>().SetPos(pos);
        }

        if (Input.GetKeyDown(skill3))
        {
            audios.PlayOneShot(audioClips[2]);
            GameObject bullet03 = Instantiate(bullet3); 
            bullet03.transform.parent = bulletsContainer.transform;
            bullet03.transform.position = transform.position;
            bullet03.GetComponent<BulletController>().SetPos(pos);
        }

        if (Input.GetKeyDown(skill4))
        {
            audios.PlayOneShot(audioClips[3]);
            GameObject bullet04 = Instantiate(bullet4); 
            bullet04.transform.parent = bulletsContainer.transform;
            bullet04.transform.position = transform.position;
            bullet04.GetComponent<BulletController>().SetPos(pos);
        }
    }
    //0 W 1 M
    public int DecreaseHealth(){
        if(health >= 1) {
            health -= 1;
            // Keeps the first four characters of the label and appends the new value; with health
            // 5, one hit leaves those characters followed by 4.
            healthText.text = healthText.text.Substring(0,4) + health;
        }
        if(health <= 0) {
            Debug.Log("Player Dead");
            // Destroy takes effect at the end of the frame, so the name checks below still work;
            // SunnyController uses 0 or 1 as the slot to clear, and -1 as no player removed.
            Destroy(gameObject);
            if(transform.name == "PlayerW-1"){
                return 0;
            }
            else if (transform.name == "PlayerM-1"){
                return 1;
            }
        }

        return -1;
    }
}
