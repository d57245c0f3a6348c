/*
 * Moves the object over the XZ plane at moveSpeed, using the Horizontal and Vertical axes.
 */
using UnityEngine;

public class SimpleMoveBox : MonoBehaviour
{
    public float moveSpeed;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 dir = new Vector2(Input.GetAxis("Horizontal"),Input.GetAxis("Vertical"));
        int sign;
        Vector3 tempMove = transform.position;
        // Only each axis's sign counts, so any nonzero input moves at full speed; Vertical 0.2
        // with moveSpeed 5 still moves z by 5 per second.
        if(dir.y!=0)
        {
            sign = 1;
            if(dir.y<0)
                sign = -1;
            tempMove.z+=(moveSpeed*sign)*Time.deltaTime;
        }

        if(dir.x!=0)
        {
            sign =1;
            if(dir.x<0)
                sign = -1;
            tempMove.x+=(moveSpeed*sign)*Time.deltaTime;
        }
        transform.position = tempMove;
    }
}
