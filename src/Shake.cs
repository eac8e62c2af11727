/*
 * Moves the object steadily downward while it sways sideways along a sine wave.
 */
using UnityEngine;

public class Shake : MonoBehaviour
{
    public float amp = 3f;
    public float speed = 4f;
    public float waveSpeed = 10f;
    private float wavePos;
    private Vector3 origin;

    void Start()
    {
        origin = transform.position;
    }

    void Update()
    {
        wavePos += waveSpeed * Time.deltaTime;
        // Sideways speed is sin(wavePos) * amp * speed, which peaks at 12 units per second with
        // the defaults, while the object falls at 4 units per second.
        float x = Mathf.Sin(wavePos) * amp;
        Vector3 dir = new Vector3(x, -1, 0f);
        origin.y = transform.position.y;
        transform.position += dir* speed * Time.deltaTime;
    }
}
