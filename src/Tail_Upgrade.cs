using UnityEngine;

/// <summary>
/// Snaps onto the target every frame; speed is not used.
/// </summary>
public class Tail_Upgrade : MonoBehaviour
{
    public GameObject target;
    public int speed;
    

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = target.transform.position;

    }
}
