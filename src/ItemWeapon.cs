/*
 * Weapon pickup: after destroyTime seconds it returns itself to the ItemManager pool. If a
 * collider named Player enters it first, it shows an effect and raises PlayerFire.Weapon by one.
 */
using UnityEngine;

public class ItemWeapon : MonoBehaviour
{
    public GameObject effectFactory;

	float currentTime;
	public float destroyTime = 8f;
	// Update is called once per frame
	void Update ()
	{
		currentTime += Time.deltaTime;

		if (currentTime > destroyTime)
		{
			currentTime = 0f;
			ItemManager.Instance.DeactiveWeaponItem (gameObject);
		}
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.name.Contains ("Player"))
		{
            GameObject effect = Instantiate(effectFactory);
            effect.transform.position = other.transform.position;
            Destroy(effect, 2f);

            // Finds the Player object by name rather than using the collider that entered.
            GameObject.Find("Player").GetComponent<PlayerFire>().Weapon += 1;

            ItemManager.Instance.DeactiveWeaponItem(gameObject);
        }
	}
}
