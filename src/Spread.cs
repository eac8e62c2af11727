using UnityEngine;

/// <summary>
/// On the first mouse hold, moves this object 3 units right of center, once only.
/// </summary>
public class Spread : MonoBehaviour
{
    public GameObject center;    
    bool check;
    
    // Start is called before the first frame update
    void Start()
    {        
        transform.position = center.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // check never resets, so later clicks do nothing.
        if(Input.GetMouseButton(0) && check == false)
        {
            transform.position = center.transform.position + new Vector3(3, 0, 0);
            check = true;
        }
        else
        {
            
        }
    }

}
