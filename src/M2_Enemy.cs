/*
 * A pooled enemy run by a state machine. On activation it lerps for 2 s toward the attack point
 * whose index EnemyManager put in targetPoint. After that it switches to attack and fires pooled
 * bullets at a random interval. Damage goes through the M2_EnemyHP setter: below 1 it may drop an
 * item, shows an effect, adds score, restores HP and returns to the pool. currentTime is shared by
 * the move and attack phases and is reset at the switch and at death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class M2_Enemy : MonoBehaviour
{
    GameObject player;
    public GameObject dieEffectFactory, explosionFactory;
    Vector3 dir;
    public int curHp = 3;
    private float currentTime;
    Transform[] atkPoints;

    // Monster 설정

    // 배회하는 장소 넘버
    public int targetPoint;
    /// <summary>
    /// GetComponentsInChildren includes the parent's own transform at index 0, so indices drawn
    /// from 1 skip it.
    /// </summary>
    private int ran_Index;

    private bool reverseUpDown;

    // 상태
    public enum State
    {
        idle, move, attack, die
    };
    public State m_state;

    public float moveSpeed = 0.05f;

    // 체력
    private int m2_Hp;

    // bar 
    public Image hpBar;
    private GameObject hpDisplay;
    private int atkCount;

    // 레이저 쏘는 딜레이
    public float fireTime = 2f;
    /// <summary>
    /// Drawn once per activation from fireTime to fireTime + 2, which is 2 to 4 s with the
    /// defaults.
    /// </summary>
    private float ran_FireTime;

    // 체력 관리
    public int M2_EnemyHP
    {
        get { return curHp; }
        // Setting the value below 1 runs the whole death sequence from inside the setter.
        set
        {
            curHp = value;

            if (curHp < 1)
            {
                // 50%의 확률로 아이템 생산
                int rand_factoryIndex = Random.Range(0, 2);
                // rand is 1 to 10, so rand < 6 gives a 50% chance; rand_factoryIndex is 0 or 1
                // because the int maximum is excluded. It uses element 0 of each item list, so
                // that list must not be empty.
                int rand = UnityEngine.Random.Range(1, 11);
                if (rand < 6)
                {
                    if (rand_factoryIndex == 0)
                    {
                        ItemManager.Instance.hpItemList[0].SetActive(true);
                        ItemManager.Instance.hpItemList[0].transform.position = transform.position;
                    }
                    else
                    {
                        ItemManager.Instance.weaponItemList[0].SetActive(true);
                        ItemManager.Instance.weaponItemList[0].transform.position = transform.position;
                    }
                }


                GameObject die = Instantiate(dieEffectFactory);
                die.transform.position = transform.position;
                Destroy(die, 2f);
                // 점수 추가
                ScoreManager.instance.Score += ScoreManager.instance.M2_EnemyScore;
                // Restoring HP before the enemy goes back to the pool means a reused enemy starts
                // at full health.
                curHp = m2_Hp;
                currentTime = 0;
                EnemyManager.Instance.AddDeactiveM2_Enemy(gameObject);
            }
        }
    }

    private void OnEnable()
    {
        player = GameObject.Find("Player");
        atkPoints = GameObject.Find("M2_AtkPoints").GetComponentsInChildren<Transform>();
        // ran_Index is used only by UpDownIdle.
        ran_Index = UnityEngine.Random.Range(1, atkPoints.Length);
        ran_FireTime = UnityEngine.Random.Range(fireTime, fireTime + 2f);
        // Every activation restarts the enemy in the move state.
        m_state = State.move;
    }

    private void Start()
    {
        // Start runs once in the object's life and not on each activation, so m2_Hp keeps the
        // starting HP even after reuse.
        m2_Hp = curHp;
    }

    private void Update()
    {
        switch (m_state)
        {
            case State.idle:
                break;
            case State.move:
                // targetPoint is a spawn-point index set by EnemyManager, used here to index the
                // attack points, so M2_AtkPoints needs at least as many children.
                MoveTarget(atkPoints[targetPoint].position);
                break;
            case State.attack:
                Attack();
                break;
            case State.die:
                break;
        }
    }

    // 랜덤한 위치에서 위 아래로 배회함
    private void UpDownIdle()
    {

        if (reverseUpDown)
        {
            // 배회하는 방향 위
            if (transform.position != atkPoints[ran_Index].position + Vector3.up)
            {
                // The lerp slows as it nears its goal; the direction flips only once Unity's
                // approximate Vector3 equality treats the positions as equal.
                transform.position = Vector3.Lerp(transform.position, atkPoints[ran_Index].position + Vector3.up, 0.05f * Time.deltaTime);
            }
            else if (transform.position == atkPoints[ran_Index].position + Vector3.up)
            {
                reverseUpDown = !reverseUpDown;
            }

        }

        else if (!reverseUpDown)
        {
            // 배회하는 방향 아래
            if (transform.position != atkPoints[ran_Index].position - Vector3.up)
            {
                transform.position = Vector3.Lerp(transform.position, atkPoints[ran_Index].position - Vector3.up, 0.05f * Time.deltaTime);
            }
            else if (transform.position == atkPoints[ran_Index].position - Vector3.up)
            {
                reverseUpDown = !reverseUpDown;
            }

        }
    }

    private void Attack()
    {
        currentTime += Time.deltaTime;
        // When no bullet is free the shot is skipped and the timer keeps growing.
        if(currentTime > ran_FireTime && EnemyManager.Instance.m2_BulletList.Count > 0)
        {
            FireEnemyBullet();
            currentTime = 0;
        }
    }

    // 해당 위치로 이동
    private void MoveTarget(Vector3 target)
    {
        currentTime += Time.deltaTime; 
        // With moveSpeed 0.05 each second closes about 5% of the remaining gap, and after 2 s the
        // state switches to attack whether or not the point was reached.
        transform.position = Vector3.Lerp(transform.position, target, moveSpeed * Time.deltaTime);
        if(currentTime > 2f) 
        {
            m_state = State.attack;
            currentTime = 0;
        }
    }

    // 몬스터 공격
    private void FireEnemyBullet()
    {
        // The position is set before SetActive so that M2_Bullet's OnEnable aims from this enemy's
        // position.
        EnemyManager.Instance.m2_BulletList[0].transform.position = transform.position;
        EnemyManager.Instance.m2_BulletList[0].SetActive(true);
        EnemyManager.Instance.m2_BulletList.RemoveAt(0);
    }

    // 충돌 처리
    private void OnCollisionEnter(Collision other)
    {
        // An explosion spawns one unit forward for any collision, not only for bullets.
        GameObject explosion = Instantiate(explosionFactory);
        explosion.transform.position = transform.position + Vector3.forward;

        // 맞았을 때 체력 감소
        if (other.gameObject.name.Contains("Bullet"))
        {
            // Going through the property, and not curHp, makes sure the death check runs.
            M2_EnemyHP -= 1;
            player.GetComponent<PlayerFire>().AddDeactiveBullet(other.gameObject);
        }
    }

    IEnumerator HpBarControl()
    {
        // atkCount counts the copies of this coroutine that are running; only the last to finish
        // hides the bar, so overlapping hits keep it visible.
        atkCount++;
        hpDisplay.SetActive(true);
        float currentTime = 0f;
        while (currentTime < 2f)
        {
            currentTime += Time.deltaTime;
            // The fill eases toward the fraction of HP left, for example 2 of 3 gives 0.667.
            hpBar.fillAmount = Mathf.Lerp(hpBar.fillAmount, ((float)curHp / m2_Hp), 1f * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        if (atkCount >= 2)
        {
            atkCount--;
            yield break;
        }

        atkCount--;
        hpDisplay.SetActive(false);
    }
}
