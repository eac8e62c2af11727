/*
 * Pools inactive item objects in three kinds, three of each, cloned from the prefabs in
 * _itemFactroy. Each kind has a pool array and a list, and the builders put every clone into both
 * while it is inactive. Start builds the hp and weapon kinds. The Deactive methods switch an item
 * off and append it to its kind's list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    public static ItemManager Instance = null;
    GameObject[] hpItemPool;
    public List<GameObject> hpItemList;

    GameObject[] weaponItemPool;
    public List<GameObject> weaponItemList;

    GameObject[] atkItemPool;
    public List<GameObject> atkItemList;

    /// <summary>
    /// Slot 0 feeds the hp pool, 1 the weapon pool and 2 the atk pool; each slot a builder uses
    /// must be set in the Inspector, or Instantiate throws.
    /// </summary>
    public GameObject[] _itemFactroy = new GameObject[3];
    /// <summary>
    /// Fixed count per kind; the arrays and starting lists each hold this many objects.
    /// </summary>
    int itemPoolSize = 3;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    void Start()
    {
        HPItemPool();
        WeaponItemPool();
    }

    void HPItemPool()
    {
        // 아이템을 만들어서 오브젝트 풀에 넣고싶다.
        hpItemPool = new GameObject[itemPoolSize];
        hpItemList = new List<GameObject>();

        for (int i = 0; i < itemPoolSize; i++)
        {
            GameObject item = Instantiate(_itemFactroy[0]);
            hpItemPool[i] = item;
            item.SetActive(false);
            //리스트에 아이템을 넣고 싶다.
            hpItemList.Add(item);
        }
    }
    void WeaponItemPool()
    {
        // 아이템을 만들어서 오브젝트 풀에 넣고싶다.
        weaponItemPool = new GameObject[itemPoolSize];
        weaponItemList = new List<GameObject>();

        for (int i = 0; i < itemPoolSize; i++)
        {
            GameObject item = Instantiate(_itemFactroy[1]);
            weaponItemPool[i] = item;
            item.SetActive(false);
            //리스트에 아이템을 넣고 싶다.
            weaponItemList.Add(item);
        }
    }

    void AtkItemPool()
    {
        // 아이템을 만들어서 오브젝트 풀에 넣고싶다.
        atkItemPool = new GameObject[itemPoolSize];
        atkItemList = new List<GameObject>();

        for (int i = 0; i < itemPoolSize; i++)
        {
            GameObject item = Instantiate(_itemFactroy[2]);
            atkItemPool[i] = item;
            item.SetActive(false);
            //리스트에 아이템을 넣고 싶다.
            atkItemList.Add(item);
        }
    }

    public void DeactiveHpItem(GameObject hp)
    {   
        hp.SetActive(false);
        // Appends without checking, so returning an object that is already in the list adds it a
        // second time.
        hpItemList.Add(hp);
    }
    public void DeactiveWeaponItem(GameObject weapon)
    {
        weapon.SetActive(false);
        weaponItemList.Add(weapon);
    }
    public void DeactiveAtkItem(GameObject atk)
    {
        atk.SetActive(false);
        atkItemList.Add(atk);
    }
}
