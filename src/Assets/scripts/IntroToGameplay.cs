using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroToGameplay : MonoBehaviour
{
    // Start is called before the first frame update
    private float timer;
    void Start()
    {
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {   
        timer+= Time.deltaTime;
        // After 26 seconds the scene jumps to build index 2. Change this if the intro length or
        // the scene order changes.
        if(timer > 26f){
            SceneManager.LoadScene(2);
            timer = 0;
        }
    }
}
