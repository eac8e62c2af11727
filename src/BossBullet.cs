/*
 * Moves a boss bullet along its local right axis at speed units per second. When it hits a
 * collider named Player, it spawns an explosion, takes one HP from the player and returns itself
 * to the BossFire pool on the Boss object.
 */
using UnityEngine;

public class BossBullet : MonoBehaviour
{
    public GameObject explosionFactory;

    Vector3 dir;
    public float speed = 15f;

    void OnEnable()
    {
        GameObject firePos = GameObject.Find("FirePos");
        // Copies the rotation each time it is enabled, so a reused pooled bullet follows the
        // current firing direction.
        transform.rotation = firePos.transform.rotation;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.position += transform.right * speed * Time.deltaTime;
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.collider.gameObject.name.Contains("Player"))
        {
            GameObject effect = Instantiate(explosionFactory);
            effect.transform.position = transform.position;

            PlayerHealth.Instance.PlayerHP -= 1;

            GameObject.Find("Boss").GetComponent<BossFire>().AddDeactiveBossBullet(gameObject);
        }
    }
}
