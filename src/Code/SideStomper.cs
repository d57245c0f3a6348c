/*
 * Fires a stomper forward when clicked, then pulls it back and parks it. A click sets blasted and
 * applies a forward impulse. Hitting a SideStomper, entering a BrakeWall or calling EarlyRetract
 * stops it, and after a short delay half the impulse is applied backward. The next BrakeWall entry
 * while retracting stops it, makes it kinematic and re-arms clicking.
 */
using UnityEngine;

public class SideStomper : MonoBehaviour
{
    Rigidbody myRigidbody;
    public float blastForce;
    public bool blasted;
    public bool retractActive;

    // Start is called before the first frame update
    void Start()
    {
        myRigidbody = GetComponent<Rigidbody>();
        // Kinematic at rest, so physics doesn't move it until it is blasted.
        myRigidbody.isKinematic=true;
        blasted = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnMouseDown()
    {
        if(!blasted)
        {
            BlastStomper();
        }
    }

    void BlastStomper()
    {
        myRigidbody.isKinematic = false;
        blasted = true;
        myRigidbody.AddForce(transform.forward*blastForce,ForceMode.Impulse);
        SndManager.Instance.StomperSnd();

    }

    void RetractStomper()
    {
        print("Retract");
        retractActive = true;
        // Half the impulse, reversed; a blastForce of 10 gives 5 along the backward direction.
        myRigidbody.AddForce(transform.forward*-1*blastForce/2,ForceMode.Impulse);

    }

    public void EarlyRetract()
    {
        print("EarlyRetract");
        myRigidbody.velocity = Vector3.zero;
        Invoke("RetractStomper",0.3f);
    }

    void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.CompareTag("SideStomper"))
        {
             myRigidbody.velocity = Vector3.zero;
             Invoke("RetractStomper",0.2f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("BrakeWall"))
        {
            if(blasted && !retractActive)
            {
                myRigidbody.velocity = Vector3.zero;
                Invoke("RetractStomper",0.2f);
            }
            // retractActive changes only when RetractStomper runs after its delay, so a single
            // trigger entry never runs both branches.
            if(blasted && retractActive)
            {
                myRigidbody.velocity = Vector3.zero;
                myRigidbody.isKinematic=true;
                blasted = false;
                retractActive=false;
            }
        }
    }
}
