using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns pooled enemies based on Player.level and owns the pool of M2 bullets; level 4 spawns
/// nothing.
/// </summary>
public class EnemyManager : MonoBehaviour
{
    public static EnemyManager Instance;

    // 에너미 공장
    public GameObject m1_EnemyFactory;
    public GameObject m2_EnemyFactory;
    public GameObject m2_BulletFactory;

    // 객체 풀링 설정
    private float m1_currentTime;
    private float m2_currentTime;
    private float destroyTime;

    // 게임오브젝트 풀
    private GameObject[] m1_EnemyPool;
    [SerializeField]
    public List<GameObject> m1_EnemyList;

    // Monster2 
    private GameObject[] m2_EnemyPool;
    [SerializeField]
    public List<GameObject> m2_EnemyList;

    // Monster2 총알
    private GameObject[] m2_BulletPool;
    [SerializeField]
    public List<GameObject> m2_BulletList;

    // 랜덤 위치 값
    private Vector3 enemyPos;

    // 위치 설정
    public Transform[] m1_EnemySpawnPoints;
    public Transform[] m2_EnemySpawnPoints;

    public float m1_createTime = 2f;
    public float m2_createTime = 4f;
    private int speed = 8;
    private int dir = 1;

    // 에너미 풀 사이즈 설정
    public int enemySize = 20;

    // 몬스터 보스
    public GameObject bossMonster;
    public int m2_BulletSize = 20;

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
        //위치 구함
        m1_EnemySpawnPoints = GameObject.Find("M1_SpawnPoints").GetComponentsInChildren<Transform>();
        m2_EnemySpawnPoints = GameObject.Find("M2_SpawnPoints").GetComponentsInChildren<Transform>();

        M1_EnemyPoolSetting();
        M2_EnemyPoolSetting();
        M2_BulletSetting();
    }

    // Update is called once per frame
    void Update()
    {
        // 레벨이 1일때 몬스터 1 스폰됨
        if(Player.level == 1) 
        {
            Monster1Respawn();
        }

        // 레벨이 2일때 몬스터 2 스폰됨
        else if(Player.level == 2) 
        {
            Monster2Respawn(0f);
        }

        // 레벨이 3일때 모두 스폰됨
        else if(Player.level == 3) 
        {
            // At level 3 both kinds spawn, and M2 comes faster: every 4-2 = 2s instead of every
            // 4s.
            Monster1Respawn();
            Monster2Respawn(2f);
        }

        else if(Player.level == 5 && !bossMonster.activeSelf)
        {
            print("보스몹 소환");
            bossMonster.SetActive(true);
        }
    }
    // 오브젝트 풀에 넣는 부분
    private void M1_EnemyPoolSetting()
    {
        m1_EnemyPool = new GameObject[enemySize];
        m1_EnemyList = new List<GameObject>();

        // 반복문을 통해 enemySize 개수만큼 게임씬에 생성하고 비활성화(푸링 설정)
        for (int i = 0; i < enemySize; i++)
        {
            GameObject temp = Instantiate(m1_EnemyFactory);
            m1_EnemyPool[i] = temp;
            temp.SetActive(false);
            m1_EnemyList.Add(m1_EnemyPool[i]);
        }
    }

    private void M2_EnemyPoolSetting()
    {
        // 반복문을 통해 enemySize의 절반만큼 게임씬에 생성하고 비활성화(푸링 설정)
        int size = enemySize/2;
        m2_EnemyPool = new GameObject[size];
        m2_EnemyList = new List<GameObject>();
        for (int i = 0; i < size; i++)
        {
            GameObject temp = Instantiate(m2_EnemyFactory);
            m2_EnemyPool[i] = temp;
            temp.SetActive(false);
            m2_EnemyList.Add(m2_EnemyPool[i]);
        }


    }

    private void M2_BulletSetting()
    {
        m2_BulletPool = new GameObject[m2_BulletSize];
        m2_BulletList = new List<GameObject>();

        for (int i = 0; i < m2_BulletSize; i++)
        {
            GameObject temp = Instantiate(m2_BulletFactory);
            m2_BulletPool[i] = temp;
            temp.SetActive(false);
            m2_BulletList.Add(m2_BulletPool[i]);
        }
    }

    // 몬스터 2 소환
    private void Monster2Respawn(float time)
    {
        m2_currentTime += Time.deltaTime;

        //만약에 현재시간이 적 생성 시간을 초과했고 Enemy 오브젝트 풀에 적이 있다면
        if (m2_currentTime > m2_createTime - time && m2_EnemyList.Count > 0)
        {
            // 적 메모리 생성
            int ran_Index = Random.Range(1, m2_EnemySpawnPoints.Length);
            m2_EnemyList[0].transform.position = m2_EnemySpawnPoints[ran_Index].position;
            // 몬스터 2 의 움직일 장소 정함
            m2_EnemyList[0].GetComponent<M2_Enemy>().targetPoint = ran_Index;
            m2_EnemyList[0].SetActive(true);
            // 첫번째 인덱스에 있는 Enemy들어 있는 리스트 제거
            m2_EnemyList.RemoveAt(0);
            // 시간 초기화
            m2_currentTime = 0;
        }
    }

    // 몬스터 1 소환
    private void Monster1Respawn()
    {
        m1_currentTime += Time.deltaTime;

        //만약에 현재시간이 적 생성 시간을 초과했고 Enemy 오브젝트 풀에 적이 있다면
        if (m1_currentTime > m1_createTime && m1_EnemyList.Count > 0)
        {
            // 적 메모리 생성
            int ran_Index = Random.Range(1, m1_EnemySpawnPoints.Length);

            // moveTarget is static and read in M1_Enemy.OnEnable, so it has to be set before
            // SetActive(true) below.
            int random = Random.Range(0, 2);
            if(random == 0) M1_Enemy.moveTarget = true;
            else M1_Enemy.moveTarget = false;

            m1_EnemyList[0].transform.position = m1_EnemySpawnPoints[ran_Index].position;
            m1_EnemyList[0].SetActive(true);
            
            // 첫번째 인덱스에 있는 Enemy들어 있는 리스트 제거
            m1_EnemyList.RemoveAt(0);
            // 시간 초기화
            m1_currentTime = 0;
        }
    }

    /// <summary>
    /// Return paths for the pools; each object should be added only once per deactivation.
    /// </summary>
    public void AddDeactiveM1_Enemy(GameObject enemy)
    {
        enemy.SetActive(false);
        m1_EnemyList.Add(enemy);
    }

    public void AddDeactiveM2_Enemy(GameObject enemy)
    {
        enemy.SetActive(false);
        m2_EnemyList.Add(enemy);
    }

    public void AddDeactiveM2_Bullet(GameObject bullet)
    {
        bullet.SetActive(false);
        m2_BulletList.Add(bullet);
    }
}
