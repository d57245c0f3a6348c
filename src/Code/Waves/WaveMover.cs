using UnityEngine;

public class WaveMover : MonoBehaviour
{
    public float waveSpeed;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 newPos = transform.localPosition;
        newPos.z +=  waveSpeed*Time.deltaTime;
        transform.localPosition = newPos;
    }
}
