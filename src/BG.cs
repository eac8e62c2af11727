using UnityEngine;

/// <summary>
/// Scrolls the background down at speed without end, moving it back up by one loop length each
/// time it has gone that far.
/// </summary>
public class BG : MonoBehaviour
{
    public float speed = 1f;
    public float loopHeight = 20f;
    private Vector3 origin;

    void Start()
    {
        origin = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += Vector3.down * speed * Time.deltaTime;

        if (origin.y - transform.position.y >= loopHeight)
        {
            transform.position += Vector3.up * loopHeight;
        }
    }
}
