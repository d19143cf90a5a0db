using UnityEngine;

/// <summary>
/// Same hover toggle as StartMenuText, but with no click to load a scene.
/// </summary>
public class introAnimController : MonoBehaviour
{
    public GameObject startButtonHover;
    // Start is called before the first frame update
    void Start()
    {
        // Starts hidden. The mouse callbacks need a Collider on this object.
        startButtonHover.SetActive(false);
    }
    public void OnMouseOver() {
        startButtonHover.SetActive(true);
    }
    public void OnMouseExit() {
        startButtonHover.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
