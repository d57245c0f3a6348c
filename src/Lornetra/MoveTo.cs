/*
 * Drives an enemy bot that slides toward a chosen point, reacts to collisions, and can be broken
 * apart. After Init, the bot picks a new target every 5 seconds, either the player's current
 * position or a random child of movePointHolder. Update then moves it there through the Rigidbody.
 * Tiles launch it upward through ForceUp, and landing on a Hexagon ends that state. A blasted
 * SideStomper breaks the bot into loose physics parts, and the parent EnemiesHolder is told when
 * it is removed.
 */
using UnityEngine;
using UnityEngine.AI;

public class MoveTo : MonoBehaviour
{
    public Transform movePointHolder;
    NavMeshAgent agent;
    public Transform player;

    public GameObject partikli;
    bool botMoving;
    bool followPlayer;
    bool isDestroyed;

    bool forcedUp;
    Rigidbody myRigidbody;
    public bool smashed;

    bool isLanding;

    Vector3 targetTrans;

    // Start is called before the first frame update
    void Start()
    {
        
        print("enemi");
        myRigidbody = GetComponent<Rigidbody>();
    }

    public void Init()
    {
        // Movement only starts once Init is called; the first target is picked after a random 0.5
        // to 1.5 second delay.
        InvokeRepeating("BotSetDestination",Random.Range(0.5f,1.5f),5f);
    }

    void BotSetDestination()
    {
        print("reset");
        // Integer Random.Range excludes the upper bound, so rand runs from 0 to 99 and 66 of those
        // 100 values choose the player. The player's position is copied once here and not tracked
        // afterwards.
        int rand = Random.Range(0,100);

        if(rand<=65)
        {
            followPlayer = true;
            targetTrans = player.position;
        }
        else
        {
        // movePointHolder needs at least one child for this pick.
        rand = Random.Range(0,movePointHolder.childCount);
        targetTrans = movePointHolder.GetChild(rand).position;
        }
        botMoving = true;
    }

    public void DisableAgent()
    {
        print("disable");
        botMoving = false;
        followPlayer = false;
        // This also stops the repeating timer; EnableAgent picks one target right away but does
        // not restart the 5 second schedule.
        CancelInvoke("BotSetDestination");
    }

    public void EnableAgent()
    {
       BotSetDestination();
    }


    void OnCollisionEnter(Collision col)
    {
        if(!isDestroyed)
        {
            
            if(col.gameObject.CompareTag("Player"))
            {
                botMoving = false;
                followPlayer = false;
                // After hitting the player the bot pauses, then picks a single new target.
                Invoke("BotSetDestination",Random.Range(0.5f,1.5f));
                player.GetComponent<CharInteraction>().TakeDamage(transform);
                AddParticExpl();
            }

            if(col.gameObject.CompareTag("SideStomper"))
            {
                print("kolizija");
                
                SideStomper stomper =   col.gameObject.GetComponent<SideStomper>();
                // A stomper only breaks the bot while it is blasted and not yet retracting.
                if(stomper.blasted && !stomper.retractActive)
                {
                    print("fakja");
                    SndManager.Instance.ExplSnd();
                    smashed = true;
                    BreakBot();
                    AddParticExpl();
                    stomper.EarlyRetract();
                }


            }

            if(col.gameObject.CompareTag("Hexagon") )
            {
                // isLanding becomes true 0.3 seconds after launch, so a Hexagon touched at launch
                // time does not end the forced state.
                if(forcedUp && isLanding)
                    {
                        TurnOffForce();
                    }
            }
        }
        
    }

    void BreakBot()
    {
        isDestroyed = true;
        CancelInvoke("BotSetDestination");

        // The velocity is saved before the Rigidbody is destroyed, then used to throw the parts. A
        // velocity of (0,0,5) gives each part an impulse of (0,0,3.5).
        Vector3 savedVelocity = myRigidbody.velocity;

        Destroy(myRigidbody);
        Destroy(GetComponent<Collider>());
        

       // Each direct child becomes its own physics body with a mass of 0.3.
       foreach(Transform t in transform)
        {
            t.gameObject.AddComponent<CapsuleCollider>();
            t.gameObject.AddComponent<Rigidbody>();
            t.GetComponent<Rigidbody>().mass = 0.3f;

            t.GetComponent<Rigidbody>().AddForce(savedVelocity*0.7f,ForceMode.Impulse);

        }

        Invoke("DestroyEnemy",2f);
        
        
    }

    void AddParticExpl()
    {
        Instantiate(partikli,transform.position,Quaternion.identity);

    }

   public void DestroyEnemy()
    {
        // The parent must carry an EnemiesHolder.
        transform.parent.GetComponent<EnemiesHolder>().EnemyDestroyed();
        Destroy(this.gameObject);
    }

    

    // Update is called once per frame
    void Update()
    {
        // Moves at 1 unit per second in the horizontal plane only, keeping the height so that
        // forces decide vertical motion. Movement is paused while the bot is forced up.
        if(!forcedUp && botMoving)
        {
      Vector3 fin =  Vector3.MoveTowards(transform.position,targetTrans,1*Time.deltaTime);
      fin.y = transform.position.y;
      myRigidbody.MovePosition(fin);
        }
    }

    void SetLandingQ()
    {
        isLanding = true;
    }

     
    public void ForceUp()
    {
        // Tiles call this on every collision frame, so the guard lets only the first call launch
        // the bot.
        if (!forcedUp)
        {
            print("frlaj nesto");
            forcedUp = true;
            // A zero delay runs ApplyForce on a later frame, outside the collision callback.
            Invoke("ApplyForce",0);
        }
    }

    void ApplyForce()
    {
        print("sila");
        Invoke("SetLandingQ",0.3f);
        // VelocityChange adds 6 units per second along the bot's local up, whatever its mass.
        myRigidbody.AddForce(transform.up * 6f, ForceMode.VelocityChange);
        
    }

    void TurnOffForce()
    {
        print("off");
        forcedUp = false;
        isLanding = false;
        
    }
}
