using UnityEngine;

public class AnimEvents : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void BlastWave(int type)
    {
        CharInteraction.Instance.CallWave(type);
    }
}
