/*
 * Health pickup: after destroyTime seconds it returns itself to the ItemManager pool. If a
 * collider named Player enters it first, it shows a 2-second effect, adds one player HP and
 * returns itself to the pool.
 */
using UnityEngine;

public class ItemHp : MonoBehaviour
{
    public GameObject effectFactory;

	float currentTime;
	public float destroyTime = 14f;
	// Update is called once per frame
	void Update ()
	{
		currentTime += Time.deltaTime;

		if (currentTime > destroyTime)
		{
			currentTime = 0f;
			ItemManager.Instance.DeactiveHpItem (gameObject);
		}
	}

	void OnTriggerEnter (Collider other)
	{
		// Matches any collider whose name contains Player.
		if (other.gameObject.name.Contains ("Player")) {
            GameObject effect = Instantiate(effectFactory);
            effect.transform.position = other.transform.position;
            Destroy(effect, 2f);

            PlayerHealth.Instance.PlayerHP += 1;

            ItemManager.Instance.DeactiveHpItem(gameObject);
        }
	}
}
