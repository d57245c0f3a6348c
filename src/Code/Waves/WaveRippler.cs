/*
 * Holds a wave's push strength, which starts at maxForce and drains toward 0 or grows toward 4
 * each frame, depending on the flags. Each Hexagon tile the wave enters is pushed through
 * Tileblock.WaveHit.
 */
using UnityEngine;

public class WaveRippler : MonoBehaviour
{
    public float maxForce;
    float waveForce;

    public bool loseForce;
    public float deteiorationRate;

    public bool gainForce;
    public float boostRate;
    
    // Start is called before the first frame update
    void Start()
    {
        waveForce = maxForce;
    }

    // Update is called once per frame
    void Update()
    {
        if(loseForce)
        {
            // With maxForce 6 and a rate of 3, the strength reaches 0 after 2 seconds and stays
            // there.
            waveForce-= deteiorationRate*Time.deltaTime;

            if(waveForce<=0)
            waveForce = 0;
        }

        if(gainForce)
        {
            waveForce+= boostRate*Time.deltaTime;
            
            if(waveForce>4f)
            waveForce = 4f;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.CompareTag("Hexagon"))
            {
                col.GetComponent<Tileblock>().WaveHit(waveForce);
                // This clamp runs after the push, so it affects only later hits.
                if(waveForce>12f)
                waveForce = 12f;
            }
    }
}
