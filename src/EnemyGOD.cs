/*
 * Spawns a new enemy at its own position every createTime seconds while sliding left and right.
 */
using UnityEngine;

public class EnemyGOD : MonoBehaviour
{
    public float createTime = 2f;
    private float currentTime;
    private float currentTime_dir;
    private float destroyTime;
    private int speed = 10;
    private int dir = 1;

    public GameObject enemyFactory;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        currentTime += Time.deltaTime;
        if (currentTime > createTime)
        {
            // Each enemy is a new instance and does not come from a pool.
            GameObject enemy = Instantiate(enemyFactory);
            enemy.transform.position = transform.position;
            currentTime = 0f;
        }

        currentTime_dir += Time.deltaTime;
        // At 10 units per second, with the direction flipping every 1.5 s, each sweep covers about
        // 15 units.
        transform.position += Vector3.right * dir * speed * Time.deltaTime;

        if (currentTime_dir > 1.5)
        {
            dir *= -1;
            currentTime_dir = 0f;
        }
    }
}
