/*
 * An enemy bullet that is aimed at the player's position when it activates and flies straight;
 * hitting the player returns it to the pool and removes 2 HP.
 */
using UnityEngine;

public class M2_Bullet : MonoBehaviour
{
    GameObject player;
    Vector3 dir;

    private void OnEnable()
    {
        player = GameObject.Find("Player");
        // dir is not normalized, so speed grows with distance: a player 10 units away with
        // moveSpeed 1 gives 10 units per second, and the bullet reaches that old spot in about one
        // second.
        dir = player.transform.position - transform.position;
    }

    public float moveSpeed = 1f;

    void Update()
    {
        transform.position += dir * moveSpeed * Time.deltaTime;
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.name.Contains("Player"))
        {
            // 총알 풀로 되돌아감
            EnemyManager.Instance.AddDeactiveM2_Bullet(gameObject);
            PlayerHealth.Instance.PlayerHP -= 2;
        }
    }
}
