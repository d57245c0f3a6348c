using UnityEngine;

public class KillWave : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The wave is removed five seconds after Start, whatever it is doing.
        Invoke("DestroyWave",5f);
    }

    void DestroyWave()
    {
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
