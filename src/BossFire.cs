/*
 * Runs the boss's bullet patterns each frame, picked by the public flags atk1 to atk3, using a
 * bullet pool that is built once in Start. bossBulletList works as the queue of free bullets:
 * patterns 1 and 2 take from index 0 and remove it, and AddDeactiveBossBullet hides a bullet and
 * appends it again. Each pattern has its own timer, which resets after it fires.
 * FireAttackMiddleHell and FireAttackHell shorten every interval and speed up the rotation, and
 * pattern 3 creates a new missile each time instead of using the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossFire : MonoBehaviour
{
    public Transform firePos;
    public Transform center;
    private Transform defaultPos;

    public float rotSpeed = 4f;
    public float fire1Time = 0.5f;
    public float fire2Time = 2f;
    public float fire3Time = 5f;
    private float currentTime1;
    private float currentTime2;
    private float currentTime3;

    /// <summary>
    /// Awake sets this only when it is still null, so the first BossFire to wake keeps the slot.
    /// </summary>
    public static BossFire Instance;


    public GameObject bossBulletFactory;
    private GameObject[] bossBulletPool;
    public List<GameObject> bossBulletList;
    public int bossBulletSize = 100;
    private bool switchPos;

    private GameObject target;
    public GameObject targetMissile;

    public bool atk1;
    public bool atk2;
    public bool atk3;
    public bool atk4;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.Find("Player");

        // The array and the list start with the same bullets, but only the list shrinks as bullets
        // fire and grows as they return.
        bossBulletPool = new GameObject[bossBulletSize];
        bossBulletList = new List<GameObject>();

        for (int i = 0; i < bossBulletSize; i++)
        {
            GameObject temp = Instantiate(bossBulletFactory);
            bossBulletPool[i] = temp;
            temp.SetActive(false);
            bossBulletList.Add(temp);
        }

        defaultPos = transform;
    }

    // Update is called once per frame
    void Update()
    {
        if(atk1) {
            FireAttack();
        }

        if(atk2) {
            FireAttack2();
        }

        if(atk3) {
            FireAttack3();
        }

        if(atk4) {
            FireAttack4();
        }
    }

    private void FireAttack4() {
        
    }

    /// <summary>
    /// There is no duplicate check, so each fired bullet must be returned only once or it could be
    /// handed out twice.
    /// </summary>
    public void AddDeactiveBossBullet(GameObject bossBullet) {
        bossBullet.SetActive(false);
        bossBulletList.Add(bossBullet);
    }

    private void FireAttack()
    {
        currentTime1 += Time.deltaTime;
        // Turns center by 10 * rotSpeed degrees per second on every frame, whether or not a shot
        // fires; at the default 4 that is 40 degrees per second.
        center.eulerAngles += new Vector3(0, 0, 10) * rotSpeed * Time.deltaTime;
        // If the pool is empty, the timer keeps growing, so the next returned bullet fires on the
        // very next frame.
        if(bossBulletList.Count > 0 && currentTime1 > fire1Time) {
            bossBulletList[0].transform.position = firePos.position;
            bossBulletList[0].SetActive(true);
            bossBulletList.RemoveAt(0);
            currentTime1 = 0f;
        } 
    }

    private void FireAttack2()
    {
        currentTime2 += Time.deltaTime;
        // The burst takes 18 bullets, so it waits until 18 are free.
        if(bossBulletList.Count > 17 && currentTime2 > fire2Time)
        {
            // switchPos alternates the ring's offset: one burst fires at 0, 20, ..., 340 degrees
            // and the next at 10, 30, ..., 350, so rings that follow each other interleave.
            if (switchPos)
            {
                // i runs from 0 to 17, which takes 18 bullets for a full 360-degree ring at
                // 20-degree steps.
                for (int i = 0; i <= 17; i++)
                {
                    bossBulletList[0].SetActive(true);
                    bossBulletList[0].transform.position = transform.position;
                    bossBulletList[0].transform.eulerAngles = new Vector3(0, 0, 10 + i * 20);
                    bossBulletList.RemoveAt(0);
                    currentTime2 = 0f;
                }
                switchPos = false;
            }
            else
            {
                for (int i = 0; i <= 17; i++)
                {
                    bossBulletList[0].SetActive(true);
                    bossBulletList[0].transform.position = transform.position;
                    bossBulletList[0].transform.eulerAngles = new Vector3(0, 0, i * 20);
                    bossBulletList.RemoveAt(0);
                    currentTime2 = 0f;
                }
                switchPos = true;
            }

        }
    }

    private void FireAttack3()
    {
        currentTime3 += Time.deltaTime;
        // No pool limits this pattern, so a new missile is instantiated every time the interval
        // passes.
        if(currentTime3 > fire3Time) {
            GameObject missile = Instantiate(targetMissile);
            missile.transform.position = transform.position;
            currentTime3 = 0f;
        }
    }

    public void FireAttackMiddleHell()
    {
        // In this mode the ring fires every 1 s and the center turns 120 degrees per second.
        fire1Time = 0.3f;
        fire2Time = 1f; 
        fire3Time = 2.5f; 
        rotSpeed = 12f;

    }

    public void FireAttackHell()
    {
        // In this mode single shots come every 0.15 s, rings every 0.5 s, and the center turns 200
        // degrees per second.
        fire1Time = 0.15f;
        fire2Time = 0.5f;
        fire3Time = 1.2f;
        rotSpeed = 20f;

    }
}
