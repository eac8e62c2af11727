/*
 * Fires the player's bullets from a fixed pool, with a firing pattern that upgrades as the weapon
 * level rises. Start loads the weapon sprite, builds the pool with that sprite on every bullet,
 * hides both helpers, then raises Weapon according to the scene. Each raise goes through
 * ChangeWeapon, which either swaps the running auto-fire coroutine or shortens its interval. All
 * firing takes bullets from the front of bulletList, and AddDeactiveBullet puts a spent one back
 * at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerFire : MonoBehaviour
{    
    public int bulletPoolSize = 30;
    public float fireSpeed = 15;
    /// <summary>
    /// Prefab cloned bulletPoolSize times; its hierarchy must have a child named HUD whose first
    /// child has an Image.
    /// </summary>
    public GameObject bulletFactory;
    private GameObject[] bulletPool;
    /// <summary>
    /// Holds available bullets only: firing removes from index 0 and returning appends, so bullets
    /// are reused in first-in, first-out order.
    /// </summary>
    public List<GameObject> bulletList;

    public int weaponLv;
    public float fireTime = 0.5f;

    public GameObject helper_1;
    public GameObject helper_2;
    public Sprite weaponImage;

    private int char_Index;
    private int weapon_Index;

    /// <summary>
    /// Every assignment, including ++, runs ChangeWeapon for the new level, so levels must be
    /// stepped through one by one to collect each tier's effect.
    /// </summary>
    public int Weapon
    {
        get => weaponLv;
        set
        {
            weaponLv = value;
            ChangeWeapon(weaponLv);
            
        }
    }

    void Start()
    {
        // Runs before FillBullet so every pooled bullet receives the loaded weapon sprite.
        LoadWeapon();

        FillBullet();
        helper_1.SetActive(false);
        helper_2.SetActive(false);

        Scene scene = SceneManager.GetActiveScene();

        // "Main" starts a new run at level 1. "Boss" reads the saved level, defaulting to 3 if
        // none is stored, and climbs to it one tier at a time as Main does, at least to level 1.
        if(scene.name == "Main")
        {
            PlayerPrefs.SetInt("WeaponLV", 0);
            // Moves weaponLv up by one from its serialized starting value; from 0 this reaches
            // tier 1 and starts FireAuto1.
            Weapon++;
        }
        else if(scene.name == "Boss")
        {
            int savedLv = PlayerPrefs.GetInt("WeaponLV", 3);
            // From a starting level of 0 with the default of 3, Weapon goes to 1, 2 and 3:
            // FireAuto1 starts, fireTime drops from 0.5 to 0.2, then FireAuto2 replaces FireAuto1.
            // A saved 0 or 1 still gives one step.
            do
            {
                Weapon++;
            } while(Weapon < savedLv);
        }
        
    }

    // Update is called once per frame
    void Update()
    {              
    }

    public void FillBullet()
    {
        // Rebuilds both the array and the list, so calling it again creates a new set of bullets
        // while earlier clones stay in the scene.
        bulletPool = new GameObject[bulletPoolSize];
        bulletList = new List<GameObject>();

        for(int i = 0; i < bulletPoolSize; ++i)
        {
            GameObject bullet = Instantiate(bulletFactory);            
            ChangeBulletImage(bullet);
            
            bulletPool[i] = bullet;
            bullet.SetActive(false);
            bulletList.Add(bulletPool[i]);
        }
    }

    public void ChangeBulletImage(GameObject bullet)
    {
        // Sets overrideSprite on the Image under HUD's first child; the lookup throws if HUD is
        // missing.
        bullet.transform.Find("HUD").GetChild(0).GetComponent<Image>().overrideSprite = weaponImage;
        
        
    }

    public void AddDeactiveBullet(GameObject bullet)
    {        
        bullet.SetActive(false);
        // Moves the inactive bullet 10 units below the origin; firing code sets a fresh position
        // before reactivating it.
        bullet.transform.position = Vector3.down * 10f;
        
        bulletList.Add(bullet);
    }

    public void ChangeWeapon(int weaponLv)
    {                
        // Tiers 1, 3 and 5 switch to one-, two- and three-bullet auto-fire, while 2 and 4 each cut
        // the interval by 0.3 s, so from 0.5 it is 0.2 after tier 2. Other levels change nothing.
        switch(weaponLv)
        {
            case 1:                
                // Coroutines started by name can be stopped by the same name; stopping first keeps
                // a repeated tier 1 from running two loops.
                StopCoroutine("FireAuto1");                
                StartCoroutine("FireAuto1");   
                break;

            case 2:                
                fireTime -= 0.3f;                
                break;

            case 3:                
                StopCoroutine("FireAuto1");
                StopCoroutine("FireAuto2");                
                StartCoroutine("FireAuto2");

                break;

            case 4:                
                fireTime -= 0.3f;
                break;

            case 5:                
                StopCoroutine("FireAuto2");
                StopCoroutine("FireAuto3");                
                StartCoroutine("FireAuto3");
                break;
        }
    }

    public IEnumerator FireAuto1()
    {
        while(true)
        {                           
            // An empty list skips this tick, and the loop tries again after fireTime.
            if(bulletList.Count > 0)
            {
                bulletList[0].transform.position = transform.position;
                bulletList[0].SetActive(true);
                
                bulletList.RemoveAt(0);
            }
            // fireTime is read on each pass, so a change made by ChangeWeapon takes effect on the
            // next shot.
            yield return new WaitForSeconds(fireTime);
        }
    }

    public IEnumerator FireAuto2()
    {
        
        Vector3 leftPos = new Vector3(-0.5f, 0, 0);
        Vector3 rightPos = new Vector3(0.5f, 0, 0);

        while(true)
        {            
            // Needs two free bullets so the pair always fires together; the right one is placed
            // first, 0.5 units out on each side.
            if(bulletList.Count > 1)
            {
                bulletList[0].transform.position = transform.position + rightPos;
                bulletList[0].SetActive(true);
                
                bulletList.RemoveAt(0);

                bulletList[0].transform.position = transform.position + leftPos;
                bulletList[0].SetActive(true);
                
                bulletList.RemoveAt(0);
            }
            yield return new WaitForSeconds(fireTime);
        }
        
    }

    public IEnumerator FireAuto3()
    {
        while(true)
        {            
            // Needs three free bullets; all start at the player, turned 0, +8 and -8 (352) degrees
            // about z to spread the volley.
            if(bulletList.Count > 2)
            {
                bulletList[0].transform.position = transform.position;
                // Rotation is set here because pooled bullets keep the angle from their last shot.
                bulletList[0].transform.rotation = Quaternion.Euler(0, 0, 0);
                bulletList[0].SetActive(true);                
                bulletList.RemoveAt(0);

                bulletList[0].transform.position = transform.position;
                bulletList[0].transform.rotation = Quaternion.Euler(0, 0, 8);
                bulletList[0].SetActive(true);                
                bulletList.RemoveAt(0);

                bulletList[0].transform.position = transform.position;
                bulletList[0].transform.rotation = Quaternion.Euler(0, 0, 352);
                bulletList[0].SetActive(true);                
                bulletList.RemoveAt(0);
            }            
            yield return new WaitForSeconds(fireTime);             
        }
    }
    
    public void FireOneLine()
    {
        // GetButtonDown is true only on the frame the button goes down, so these methods must be
        // called every frame to catch a press; each press fires once.
        if(Input.GetButtonDown("Fire1") && bulletList.Count > 0)
        {
            bulletList[0].transform.position = this.transform.position;
            bulletList[0].SetActive(true);            
            bulletList.RemoveAt(0);
        }
    }

    public void FireTowLine()
    {                
        if(Input.GetButtonDown("Fire1") && bulletList.Count > 1)
        {
            
            bulletList[0].transform.position = this.transform.position + new Vector3(-0.3f, 0f) ;
            bulletList[0].SetActive(true);
            bulletList.RemoveAt(0);

            bulletList[0].transform.position = this.transform.position + new Vector3(0.3f, 0f) ;
            bulletList[0].SetActive(true);
            bulletList.RemoveAt(0);
        }
    }

    public void FireHelper()
    {
        
        // Helpers are activated on every call, whether or not a shot is fired.
        helper_1.SetActive(true);
        helper_2.SetActive(true);
       
        // Six bullets are needed: two around the player and two around each helper, each pair 0.2
        // units either side.
        if(Input.GetButtonDown("Fire1") && bulletList.Count > 5)
        {
            Vector3 dirVector = new Vector3(0.2f, 0, 0);

            bulletList[0].transform.position = this.transform.position - dirVector;
            bulletList[0].SetActive(true);      
            bulletList.RemoveAt(0);

            bulletList[0].transform.position = this.transform.position + dirVector;
            bulletList[0].SetActive(true);      
            bulletList.RemoveAt(0);

            bulletList[0].transform.position = this.helper_1.transform.position - dirVector;
            bulletList[0].SetActive(true);      
            bulletList.RemoveAt(0);

            bulletList[0].transform.position = this.helper_1.transform.position + dirVector;
            bulletList[0].SetActive(true);      
            bulletList.RemoveAt(0);

            bulletList[0].transform.position = this.helper_2.transform.position - dirVector;
            bulletList[0].SetActive(true);      
            bulletList.RemoveAt(0);

            bulletList[0].transform.position = this.helper_2.transform.position + dirVector;
            bulletList[0].SetActive(true);      
            bulletList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Same index-to-sprite lookup as PlayerAnimation.LoadWeapon; with no matching pair,
    /// weaponImage keeps its inspector value.
    /// </summary>
    public void LoadWeapon()
    {           
        char_Index = PlayerPrefs.GetInt("CharIndex", 0);
        weapon_Index = PlayerPrefs.GetInt("WeaponIndex", 0);

        switch(char_Index)
        {                       
            case 0:    
                switch(weapon_Index)
                {
                    case 0:
                        print("c1w1");
                        weaponImage = Resources.Load<Sprite>("ImageResources/Weapon/ch1_weapon1");
                        print("weaponImage c게임매니저 : " + weaponImage);
                        break;

                    case 1:  
                        print("c1w2");                   
                        weaponImage = Resources.Load<Sprite>("ImageResources/Weapon/ch1_weapon2");
                        break;

                    case 2:
                        print("c1w3");
                        weaponImage = Resources.Load<Sprite>("ImageResources/Weapon/ch1_weapon3");
                        break;
                }
                break;
            
            case 1:
                switch(weapon_Index)
                {
                    case 0:
                        print("c2w1");
                        weaponImage = Resources.Load<Sprite>("ImageResources/Weapon/ch2_weapon1");
                        break;

                    case 1:
                        print("c2w2");
                        weaponImage = Resources.Load<Sprite>("ImageResources/Weapon/ch2_weapon2");
                        break;

                    case 2:
                        print("c2w3");
                        weaponImage = Resources.Load<Sprite>("ImageResources/Weapon/ch2_weapon3");
                        break;
                }
                break;
            
            case 2:
                switch(weapon_Index)
                {
                    case 0:
                        print("c3w1");
                        weaponImage = Resources.Load<Sprite>("ImageResources/Weapon/ch3_weapon1");
                        break;

                    case 1:
                        print("c3w2");
                        weaponImage = Resources.Load<Sprite>("ImageResources/Weapon/ch3_weapon2");
                        break;

                    case 2:
                        print("c3w3");
                        weaponImage = Resources.Load<Sprite>("ImageResources/Weapon/ch3_weapon3");
                        break;
                }
                break;
        }
        
    }

    
}
