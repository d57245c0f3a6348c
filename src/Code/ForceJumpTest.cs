using UnityEngine;

public class ForceJumpTest : MonoBehaviour
{
    Rigidbody myBody;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void ObjJump()
    {
        myBody.AddForce(new Vector3(0,12f,0),ForceMode.Impulse);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(new Vector3(0,0,1f)*0.1f);
    }
}
