using UnityEngine;

/// <summary>
/// Moves toward the target at a constant speed.
/// </summary>
public class Tail : MonoBehaviour
{    
    public GameObject target;
    public float speed = 5;

    // Start is called before the first frame update
    void Start() 
    {

    }

    // Update is called once per frame
    void Update()
    {
        

        Vector3 dir = target.transform.position - transform.position;
        // Normalizing keeps the speed independent of distance.
        dir.Normalize();

        transform.position += dir * speed * Time.deltaTime;

    }
}
