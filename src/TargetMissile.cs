/*
 * A missile that homes on the player for fallowTime seconds, then keeps flying along its last
 * heading. On contact with the player it explodes, removes 1 HP and destroys itself.
 */
using UnityEngine;

public class TargetMissile : MonoBehaviour
{
    public GameObject explosionFactory;
    GameObject player;

    public float speed = 8f;
    Vector3 bulletDir;
    private bool fallow = true;
    private float currentTime;
    public float fallowTime;
    private Vector3 originPos;

    void Start()
    {
        player = GameObject.Find("Player");
        originPos = transform.GetChild(0).localPosition;
    }

    void Update()
    {
        currentTime += Time.deltaTime;
        // Once the time passes fallowTime the heading stops updating and stays frozen.
        if(currentTime > fallowTime) {
            fallow = false;
        }
        TailMissile();
    }

    private void TailMissile() {
        // 타겟을 향해서 날라감
        if(fallow) {
            bulletDir = player.transform.position - transform.position;
        }
        // Normalizing keeps the speed at a steady 8 units per second whatever the distance to the
        // player.
        bulletDir.Normalize();
        transform.position += bulletDir * speed * Time.deltaTime;
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.name.Contains("Player"))
        {
            GameObject explosion = Instantiate(explosionFactory);
            explosion.transform.position = transform.position;
            PlayerHealth.Instance.PlayerHP -= 1;

            Destroy(gameObject);
        }
    }
}
