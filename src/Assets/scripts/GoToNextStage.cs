using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToNextStage : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {  
        if(Input.GetKeyDown(KeyCode.Space)){
            // Space always loads whichever scene is next in the build order.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
         }
    }
}
