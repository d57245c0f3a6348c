/*
 * Runs the player character's wave attacks, its knockback and its position reset. LinearWave,
 * RadialWave and CreateFrontalWave each freeze movement through CharacterControls and then fire an
 * animator trigger. The wave object itself is created only when CallWave runs, which
 * AnimEvents.BlastWave calls. CallWave spawns the prefab and plays its sound through SndManager.
 * Other scripts reach this object through the static Instance, which is set in Start.
 */
using UnityEngine;

public class CharInteraction : MonoBehaviour
{
    public string floorPieceTag;
    public bool rayCastAimEnabled;
    public int health;
    public GameObject frontalWave;
    public GameObject linearWave;
    public GameObject radialWave;
    public Animator myAnim;
    /// <summary>
    /// Null until this component's Start has run; a later CharInteraction's Start replaces it.
    /// </summary>
    private static CharInteraction instance;
    public static CharInteraction Instance
    {
        get{return instance;}
    }
    /// <summary>
    /// Captured in Start; releasing R snaps the character back here.
    /// </summary>
    Vector3  originalPosition;
    CharacterControls charCont;
    float freezeDelay = 2f;

    // Start is called before the first frame update
    void Start()
    {
        originalPosition = transform.position;
      instance = this;
     charCont = GetComponent<CharacterControls>();
    }

    public void TakeDamage(Transform enemy)
    {
        SndManager.Instance.ExplSnd();
        // Knockback is 3 along the enemy's facing plus 1 up, scaled by 5 as an impulse; an enemy
        // facing +Z gives (0, 5, 15).
        Vector3 force =enemy.forward*3;
        force.y +=1f;
        GetComponent<Rigidbody>().AddForce(force*5f,ForceMode.Impulse);
    }   

   public void CallWave(int type)
    {
        Vector3 wavePos = transform.position;
        // Waves spawn 2 units below the character's pivot and take on its rotation.
        wavePos.y-=2f;
        // 0 is frontal, 1 linear, 2 radial; any other value spawns nothing and plays no sound.
        if(type==0)
        {
        Instantiate(frontalWave,wavePos,transform.rotation);
        SndManager.Instance.FrontWaveSnd();
        }

        else if(type==1)
        {
        Instantiate(linearWave,wavePos,transform.rotation);
        SndManager.Instance.LineWaveSnd();
        }
        else if(type==2)
        {
        Instantiate(radialWave,wavePos,transform.rotation);
        SndManager.Instance.RadWaveSnd();
        print("radial");
        }
    }

    public void LinearWave()
    {
        // Movement is frozen before the trigger, so the character stays put until the wave is
        // spawned.
        charCont.FreezeChar();
        myAnim.SetTrigger("linearWave");

    }

    public void CreateFrontalWave()
    {
        charCont.FreezeChar();
        myAnim.SetTrigger("frontalWave");
    }

    public void RadialWave()
    {
        charCont.FreezeChar();
        print("rad wave");
        myAnim.SetTrigger("radialWave");
    }

    // Update is called once per frame
    void Update()
    {
        // LeftShift starts the linear wave and Space the radial one; the frontal wave is started
        // from Tileblock.TileClick.
        if(Input.GetKeyDown(KeyCode.LeftShift))
        {
           LinearWave();
        }
        if(Input.GetKeyDown(KeyCode.Space))
        {
           RadialWave();
        }

        // RayCast to collider type test froma camera
        if(rayCastAimEnabled)
        {
            if(Input.GetMouseButtonUp(0))
            {
                 RaycastHit hit;
                 Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                 // The ray starts from the main camera under the cursor and reaches at most 100
                 // units.
                 if(Physics.Raycast(ray,out hit,100f))
                 {
                        if(hit.transform.gameObject.CompareTag(floorPieceTag))
                        {
                            print("manibles");
                        }
                 }
            }
        }
        if(Input.GetKeyUp(KeyCode.R))
        {
            // Only the position is restored; the rigidbody's velocity is kept.
            transform.position = originalPosition;
        }
    }
}
