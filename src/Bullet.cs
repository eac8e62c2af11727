using UnityEngine;

/// <summary>
/// Moves along its own up axis, so a rotated bullet flies at an angle.
/// </summary>
public class Bullet : MonoBehaviour
{
    Rigidbody rb;
    public float speed = 5;
    public Vector3 bulletDir = Vector3.up;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.freezeRotation = false;
        // All physics motion is frozen, so movement comes only from the transform change in
        // Update.
        rb.constraints = RigidbodyConstraints.FreezeAll;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += transform.up * speed * Time.deltaTime;
    }
}
