using UnityEngine;

public class Tileblock : MonoBehaviour
{
    [HideInInspector] public Collider myCollider;          // Collider component - assigned in Init method
    public Rigidbody myRigidbody;       // RigidBody component - assigned in Init method
    Renderer myRend;
    public float hexWidth;              // Horizontal (top-down) width size of the hexagon
    public float hexHeight;             // Vertical (top-down) hieght size of the hexagon
    public float hexLength;             // Depth size (on the Z axis) of the hexagon
    public bool tileForced;
    Color emissiveColor;


    


    // Start is called before the first frame update
    void Start()
    {
    }

    // Initialize the components on the Tileblock
    public void Init()
    {
        // Assign the components
        myCollider = GetComponent<MeshCollider>();
        myRigidbody = GetComponent<Rigidbody>();
        myRend = GetComponent<Renderer>();
        emissiveColor=myRend.materials[1].GetColor("_EmissionColor");
    }

    void OnCollisionEnter(Collision col)
    {

        if(tileForced)
        {
            if(col.gameObject.CompareTag("Enemy"))
            {
                col.gameObject.GetComponent<MoveTo>().ForceUp();
            }

            if(col.gameObject.CompareTag("Floor"))
            {
                ResetForceIndicator();
            }
        }
    }

    void OnCollisionStay(Collision col)
    {
        if(tileForced)
        {
            if(col.gameObject.CompareTag("Enemy"))
            {
                col.gameObject.GetComponent<MoveTo>().ForceUp();
            }
        }
    }

    public void WaveHit(float waveForce)
    {
        if (!tileForced)
        {
            myRigidbody.AddForce(transform.forward*waveForce,ForceMode.VelocityChange);
            tileForced=true;

            myRend.materials[1].SetColor("_EmissionColor",Color.red);

        }


    }

    void ResetForceIndicator()
    {
        tileForced=false;
        myRend.materials[1].SetColor("_EmissionColor",emissiveColor);
    }

    // Update is called once per frame
    void Update()
    {
        if(myRigidbody.velocity.z<0)
        {
            myRigidbody.isKinematic = true;
        }
    }

    public void TileClick()
    {
        CharInteraction.Instance.CreateFrontalWave();
    }
}
