/*
 * Moves its object 0.2 units along x on every Update, without Time.deltaTime: left while pos is 0,
 * right for any other value given to SetPos.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    private float speed = 0.2f;
    private int pos = 0; //0 left 1 right

    public void SetPos(int pos){
        this.pos = pos;
    }

    // Update is called once per frame
    void Update()
    {
        if (pos == 0)
        {
            transform.position = new Vector3 (transform.position.x - speed, transform.position.y, transform.position.z);
        }
        else
        {
            transform.position = new Vector3 (transform.position.x + speed, transform.position.y, transform.position.z);
        }
    }
}
