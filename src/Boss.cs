/*
 * Runs a boss enemy as a state machine. Update calls the method for m_state each frame, and each
 * attack method moves to the next attack state once HP falls below that wave's threshold. SetState
 * then turns on firing flags or special attacks on the BossFire singleton. A colliding player
 * bullet lowers HP by one through BossHP, whose setter restarts the HP bar and hit-flash
 * coroutines, adds score, and at zero enters Die, which destroys the boss. ChangingMe is a
 * separate coroutine that fades the child image out, swaps its sprite and fades it back in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Boss : MonoBehaviour
{
    public enum State
    {
        Idle,
        Attack1,
        Attack2,
        Attack3,
        Attack4,
        Damaged,
        Die
    }

    /// <summary>
    /// Current state, read by Update every frame; change it through SetState so the BossFire flags
    /// change with it.
    /// </summary>
    public State m_state;

    public Sprite[] damaged_Sprite;
    public Sprite[] phase2_Sprite;
    public Image bossImage;
    bool isDamaged;

    public GameObject effectFactory;
    public GameObject byeEffectFactory;
    public GameObject changeEffectFactory;
    public GameObject dieEffectFactory;
    public Sprite princessSprite;
    public Sprite changeBossSprite;

    GameObject player;


    public int _bossHp;
    public Image hpBar;
    public GameObject hpDisplay;
    /// <summary>
    /// Number of HpBarControl coroutines still running, so that only the last one to finish hides
    /// the bar.
    /// </summary>
    int atkCount;
    /// <summary>
    /// Seconds the damaged sprite stays shown after a hit.
    /// </summary>
    private float changeDelayTime = 0.5f;

    public int maxHp = 100;
    /// <summary>
    /// HP thresholds for moving on: with maxHp 100, Attack1 moves to Attack2 after the 21st hit (HP
    /// 79), Attack2 moves to Attack3 below 60, and Attack3 moves to Attack4 below 40.
    /// </summary>
    public int wave1_Hp = 80;
    public int wave2_Hp = 60;
    public int wave3_Hp = 40;
    public int wave4_Hp = 20;

    public int BossHP
    {
        get { return _bossHp; }
        set
        {
            
            _bossHp = value;
            // Every assignment starts a fresh bar coroutine and a fresh flash coroutine and adds
            // 100 score, even when the value is unchanged.
            StartCoroutine("HpBarControl");
            StartCoroutine("DamagedImage");
            ScoreManager.instance.Score += 100;
            // At 0 or below, the score and game time are saved before switching to Die, which
            // destroys the boss on the next Update. A later hit before then saves only the score.
            if (_bossHp <= 0)
            {
                PlayerPrefs.SetInt("CurScore", ScoreManager.instance.Score);
                // Keeps the clear sequence and the state change from running a second time.
                if (m_state == State.Die) return;
                ScenarioManager.Instance.GameClearCoroutine();
                PlayerPrefs.SetFloat("GameTime", ScenarioManager.Instance.SaveGameTime());
                SetState(State.Die);
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // Writes the field rather than BossHP, so setup shows no bar, no flash and adds no score.
        _bossHp = maxHp;
        player = GameObject.Find("Player");
        // Expects child index 1 to have a direct child named Image; ChangingMe later fades and
        // swaps this same image.
        transform.GetChild(1).Find("Image").GetComponent<Image>().overrideSprite = princessSprite;
    }

    // Update is called once per frame
    void Update()
    {
        // The attack methods only check HP; the actual firing setup happens once per transition,
        // inside SetState.
        switch (m_state)
        {
            case State.Idle:
                Idle();
                break;
            case State.Attack1:
                Attack1();
                break;
            case State.Attack2:
                Attack2();
                break;
            case State.Attack3:
                Attack3();
                break;
            case State.Damaged:
                Damaged();
                break;
            case State.Die:
                Die();
                break;
        }
    }

    void Idle()
    {
        // Idle lasts one frame, then hands over to the first attack.
        SetState(State.Attack1);
    }

    void Attack1()
    {

        if (BossHP < wave1_Hp)
        {
            SetState(State.Attack2);
        }
    }

    void Attack2()
    {
        if (BossHP < wave2_Hp)
        {
            SetState(State.Attack3);
        }
    }

    void Attack3()
    {
        if (BossHP < wave3_Hp)
        {
            SetState(State.Attack4);
        }

    }

    void Attack4()
    {
        BossFire.Instance.atk1 = true;
        BossFire.Instance.atk2 = true;
        BossFire.Instance.atk3 = true;
    }

    void Damaged()
    {

    }


    void Die()
    {
        // The death effect is removed after 2 seconds. The boss is destroyed in the same frame, so
        // Die runs only once.
        GameObject dieeffect = Instantiate(dieEffectFactory);
        dieeffect.transform.position = transform.position;
        Destroy(dieeffect, 2f);

        Destroy(this.gameObject);

    }

    void SetState(State next)
    {
        // Flags are cleared only on Idle, so each later state adds to the earlier ones: entering
        // Attack2 leaves atk1 on from Attack1.
        m_state = next;

        if (next == State.Idle)
        {
            BossFire.Instance.atk1 = false;
            BossFire.Instance.atk2 = false;
            BossFire.Instance.atk3 = false;
        }
        else if (next == State.Attack1)
        {
            BossFire.Instance.atk1 = true;
        }
        else if (next == State.Attack2)
        {
            // The integer Range excludes its upper bound, so this gives 0 or 1, an even choice
            // between atk2 and atk3.
            int rand = UnityEngine.Random.Range(0, 2);
            if (rand == 0)
            {
                BossFire.Instance.atk2 = true;
            }
            else
            {
                BossFire.Instance.atk3 = true;
            }
        }
        else if (next == State.Attack3)
        {
            BossFire.Instance.atk1 = true;
            BossFire.Instance.atk2 = true;
            BossFire.Instance.atk3 = true;
            // Special attacks are called once, on entering the state, not every frame.
            BossFire.Instance.FireAttackMiddleHell();
        }
        else if (next == State.Attack4)
        {
            BossFire.Instance.FireAttackHell();
        }


    }


    void OnCollisionEnter(Collision other)
    {
        // Matches any collider whose name contains Py_Bullet.
        if (other.collider.gameObject.name.Contains("Py_Bullet"))
        {
            GameObject effect = Instantiate(effectFactory);
            effect.transform.position = transform.position;

            // Goes through the BossHP setter, so each hit costs one HP and gives 100 score.
            BossHP--;
            // The bullet goes back to PlayerFire's pool instead of being destroyed.
            player.GetComponent<PlayerFire>().AddDeactiveBullet(other.gameObject);
        }

    }

    IEnumerator DamagedImage()
    {
        isDamaged = true;
        // Captures the base sprite, not the override, and restores it after the delay.
        // damaged_Sprite needs at least two entries.
        Sprite origin = bossImage.sprite;
        bossImage.overrideSprite = damaged_Sprite[1];

        yield return new WaitForSeconds(changeDelayTime);
        bossImage.overrideSprite = origin;
    }

    IEnumerator HpBarControl()
    {
        atkCount += 1;
        hpDisplay.SetActive(true);

        float currentTime = 0f;

        while (currentTime < 2f)
        {
            currentTime += Time.deltaTime;

            // With t = 0.4 * deltaTime (about 0.0067 at 60 fps), the 2-second loop closes only
            // about 55% of the gap to the true ratio.
            hpBar.fillAmount = Mathf.Lerp(hpBar.fillAmount, (float)_bossHp / maxHp, 0.4f * Time.deltaTime);

            yield return new WaitForEndOfFrame();
        }

        // Another hit started a newer bar coroutine, so the display stays on for that one to hide.
        if (atkCount >= 2)
        {
            atkCount -= 1;
            yield break;
        }

        atkCount -= 1;
        hpDisplay.SetActive(false);
    }



    //보스가 바뀌는 연출
    public IEnumerator ChangingMe()
    {

        //적색 + white기 가득해지는 이펙트 파티클 연출
                
        GameObject byeEffect = Instantiate(byeEffectFactory);
            
        // ChangingMe must be run with StartCoroutine by a caller. The effect, offset from the
        // boss, is destroyed after 7 seconds.
        Vector3 myPos = transform.position;
        myPos.y -= 1f;
        myPos.x += 0.1f;
        myPos.z -= 1f;
        byeEffect.transform.position = myPos;
        Destroy(byeEffect, 7f);

        Image myImage = transform.GetChild(1).Find("Image").GetComponent<Image>();

        Color myColor = myImage.color;
            
        // Alpha drops 0.01 every 0.05 s, so going from 1 to 0 takes about 5 seconds.
        while (myColor.a > .0f)
        {
            myColor.a -= 0.01f;
            myImage.color = myColor;
            yield return new WaitForSeconds(0.05f);
        }

        //색이 사라짐. 
        
            
        //이펙트 하나 연출
        GameObject changeEffect = Instantiate(changeEffectFactory);
        Vector3 myPos2 = transform.position;
        myPos2.y -= 1f;
        myPos2.x += 0.5f;
        myPos2.z -= 1f;
        changeEffect.transform.position = myPos2;
        Destroy(changeEffect, 7f);

        // The sprite is swapped while the image is fully transparent.
        myImage.overrideSprite = changeBossSprite;



        //color 1.0f로 채워주기
        while (myColor.a < 1f)
        {
            // Climbs back at the same rate, about 5 seconds to full alpha.
            myColor.a += 0.01f;
            myImage.color = myColor;
            yield return new WaitForSeconds(0.05f);
        }
    }
    
}
