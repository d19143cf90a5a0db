/*
 * Shows the hover graphic while the pointer is over this object's collider, hides it on exit, and
 * loads build index 1 on click.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartMenuText : MonoBehaviour
{
    public GameObject startButtonHover;
    // Start is called before the first frame update
    void Start()
    {
        startButtonHover.SetActive(false);
    }
    public void OnMouseOver() {
        startButtonHover.SetActive(true);
    }
    public void OnMouseExit() {
        startButtonHover.SetActive(false);
    }
    public void OnMouseDown() {
        SceneManager.LoadScene(1);
    }
}
