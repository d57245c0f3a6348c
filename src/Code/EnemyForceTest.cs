/*
 * Launches an enemy upward once, after disabling its MoveTo agent, when it is clicked or ForceUp
 * is called. Touching a Hexagon-tagged object re-arms the launch. When smashed is set, that
 * contact destroys the enemy through MoveTo instead.
 */
using UnityEngine;

public class EnemyForceTest : MonoBehaviour
{
    bool forcedUp;
    Rigidbody myRigidbody;
    public bool smashed;

    // Start is called before the first frame update
    void Start()
    {
        myRigidbody = GetComponent<Rigidbody>();
    }

    private void OnMouseUp()
    {
        ForceUp();
    }

    public void ForceUp()
    {
        // forcedUp stays true until a Hexagon collision, so repeated calls in the air add no more
        // force.
        if (!forcedUp)
        {
            GetComponent<MoveTo>().DisableAgent();
          
            print("frlaj nesto");
            forcedUp = true;
            // VelocityChange adds 5 units per second upward whatever the mass is.
            myRigidbody.AddForce(transform.up * 5f, ForceMode.VelocityChange);
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        print("mana"); 
        if (col.gameObject.CompareTag("Hexagon"))
        {
            if (forcedUp)
            {
                TurnOffForce();
                print("mana");
            }

            if (smashed)
            {
                GetComponent<MoveTo>().DestroyEnemy();
            }
            
        }
    }

    void TurnOffForce()
    {
        forcedUp = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
