using UnityEngine;

public class RadialWave : MonoBehaviour
{
    public float expandSpeed;
    public float duration;
    public float expandRate;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 newVal = transform.localScale;
        // Only x and z grow, so the wave spreads flat while its height stays fixed.
        newVal.x += expandSpeed*Time.deltaTime;
        newVal.z += expandSpeed*Time.deltaTime;
        transform.localScale = newVal;

        // Speed rises linearly, so the radius grows quadratically over time.
        expandSpeed += expandRate*Time.deltaTime;
        
        
    }

    void ResetWave()
    {
        transform.localScale = Vector3.zero;
        duration = 5f;
        
    }
}
