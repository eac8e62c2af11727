/*
 * Moves a pooled enemy in a straight line that is fixed when the enemy is activated. On any
 * collision it spawns an explosion, then either scores or damages the player. It may also drop an
 * item before returning itself to EnemyManager's pool. The direction comes from the static
 * moveTarget flag, which EnemyManager sets just before activating an enemy. Because the flag is
 * shared by every M1_Enemy, only its value at activation time matters.
 */
using UnityEngine;
using UnityEngine.UI;

public class M1_Enemy : MonoBehaviour
{
    private GameObject target;

    // 폭발 효과
    public GameObject explosionFactory;

    void OnEnable()
    {
        target = GameObject.Find("Player");
        // The player has to be found first, because SetDirection may aim at it.
        SetDirection();
    }

    // Update is called once per frame
    void Update()
    {
        // 플레이어한테로 움직임
        MoveTarget1();
    }

    // 충돌 했을 때
    private void OnCollisionEnter(Collision other)
    {
        // 폭발 효과
        GameObject explosion = Instantiate(explosionFactory);
        explosion.transform.position = transform.position;
        Destroy(explosion, 2f);

        // 플레이어가 총알에 맞으면 몬스터 제거
        if (other.gameObject.name.Contains("Bullet"))
        {
            // The bullet goes back to the player's pool before the score is added.
            target.GetComponent<PlayerFire>().AddDeactiveBullet(other.gameObject);
            //점수 추가
            ScoreManager.instance.Score += ScoreManager.instance.M1_EnemyScore;
        }

        // 플레이어가 몬스터에 충돌했을 때
        else
        {
            // Any collision other than a bullet counts as the player being hit.
            PlayerHealth.Instance.PlayerHP -= 1;
        }



        //적이 제거 되면 적이 일정 확률로 아이템 생성
        int rand_factoryIndex = Random.Range(0, ItemManager.Instance._itemFactroy.Length - 1);
        // rand is 1 to 10, so values up to 2 give a 20% drop chance. Random.Range with ints
        // excludes its maximum, so the index goes from 0 to Length - 2, and only indices 0 and 1
        // spawn anything.
        int rand = UnityEngine.Random.Range(1, 11);
        if (rand <= 2)
        {
            if (rand_factoryIndex == 0)
            {
                GameObject hpItem = Instantiate(ItemManager.Instance._itemFactroy[0]);
                hpItem.transform.position = transform.position;
            }
            else if (rand_factoryIndex == 1)
            {
                GameObject weaponItem = Instantiate(ItemManager.Instance._itemFactroy[1]);
                weaponItem.transform.position = transform.position;
            }
        }


        // 몬스터 오브젝트 풀로 되돌아가서 관리됨
        EnemyManager.Instance.AddDeactiveM1_Enemy(gameObject);
    }


    Vector3 dir;

    // 적의 초기 방향을 설정한다.
    private void SetDirection()
    {
        // By default the enemy moves straight down.
        dir = new Vector3(0f, -1, 0f);

        if(moveTarget) 
        {
            dir = target.transform.position - transform.position;
            dir.Normalize();
        }
    }

    public static bool moveTarget;
    public float speed = 20f;
    private float timer = 0;

    private void MoveTarget1()
    {
        // Speed rises by 30% of its base per level: at level 3 with speed 20, s = 20 + 18 = 38.
        float s = speed + speed*Player.level*0.3f;

        // init으로 받은 방향(dir)으로 적을 이동시킨다
        transform.position += dir * s * Time.deltaTime;
    }

    public float lerpSpeed = 0.02f;

    private void MoveTarget2()
    {
        // Lerps toward a point 2 units below the player, with the same per-level scaling applied
        // to lerpSpeed.
        float s = lerpSpeed + lerpSpeed*Player.level*0.3f;
        Vector3 target_pos = target.transform.position - Vector3.up*2f;
        transform.position = Vector3.Lerp(transform.position, target_pos, s * Time.deltaTime);
    }
}
