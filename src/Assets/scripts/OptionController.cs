/*
 * Button handlers that each load a fixed scene, by build index 0 or 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OptionController : MonoBehaviour
{
    public void GoToMainMenu(){
        SceneManager.LoadScene(0);
    }
    public void PlayAgain(){
        SceneManager.LoadScene(2);
    }
}
