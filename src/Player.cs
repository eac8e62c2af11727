/*
 * Moves the player sideways by mouse drag and reacts to boss bullets hitting it. A press whose
 * raycast lands on an object whose name contains "Player" arms dragging. While the button stays
 * down, the pointer is projected into the world and only its x, clamped to maxLeft..maxRight, is
 * applied. Collisions with objects whose names contain "BB" cost one HP through
 * PlayerHealth.Instance and hand the bullet to BossFire.Instance.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Static, so the level survives scene reloads and is shared with ScoreManager, which raises
    /// and displays it.
    /// </summary>
    public static float level = 1;
    public int speed = 5;
    public bool liveCheck = true;
    public float maxLeft = -4.8f;
    public float maxRight = 4.8f;

    bool playerCheck;
    float camDis;

    // Start is called before the first frame update
    void Start()
    {
        // Used as the depth for ScreenToWorldPoint while dragging, so the pointer maps to the
        // player's distance from the camera.
        camDis = Vector3.Distance(Camera.main.transform.position, GameObject.Find("Player").transform.position);
    }

    // Update is called once per frame
    void Update()
    {
        MouseDrag();
    }

    void Move()
    {
        float h = Input.GetAxis("Horizontal");

        // Input is zeroed at a bound only in the outward direction, so the player can still move
        // back inside.
        if (transform.position.x < maxLeft && h < 0 )
        {
            h = 0;
        }
        if (transform.position.x > maxRight && h > 0)
        {
            h = 0;
        }

        Vector3 dir = new Vector3(h, 0, 0);
        transform.position += dir * speed * Time.deltaTime;
        
    }

    void MouseDrag()
    {
        if (Input.GetMouseButtonDown(0))
        {
            playerCheck = false;

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo = new RaycastHit();

            if(Physics.Raycast(ray, out hitInfo) == true)
            {                
                if(hitInfo.transform.gameObject.name.Contains("Player"))
                {                    
                    playerCheck = true;
                }
            }            
        }        

        // A press that begins anywhere but on the player clears playerCheck, so dragging needs a
        // fresh press on the player.
        if(Input.GetMouseButton(0)  && playerCheck == true)
        {
            Vector3 curMousePos = Input.mousePosition;
            curMousePos.z = camDis;           

            Vector3 curTfPos = Camera.main.ScreenToWorldPoint(curMousePos);
            
            curTfPos.y = transform.position.y;
            curTfPos.z = transform.position.z;

            curTfPos.x = Mathf.Clamp(curTfPos.x, maxLeft, maxRight);
            
            transform.position = curTfPos;
        }
        
        
    }
    
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.name.Contains("BB"))
        {
            PlayerHealth.Instance.PlayerHP--;
            BossFire.Instance.AddDeactiveBossBullet(other.gameObject);            
        }
        
    }
}
