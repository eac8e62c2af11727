/*
 * Runs the character select screen, where there are three characters and each is drawn in three
 * weapon variants. Start finds the arrow buttons and the hidden confirm popup. It then loads the
 * weapon icons into m_weapon and the character sprites into m_character, both indexed [character,
 * weapon], and clones one image per character in a row. The arrow handlers change SelectCharacter,
 * whose setter refreshes the arrows and weapon icons, then lay the row out so the selected image
 * sits on imgPos; weapon buttons swap that image's sprite. Confirming stores CharIndex and
 * WeaponIndex in PlayerPrefs and loads Main, where GameManager reads them back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class CharacterArray
{
    public Sprite[] character;
}
[System.Serializable]
public class WeaponArray
{
    public Sprite[] weapon;
}

public class CharSelectManager : MonoBehaviour
{

    GameObject panel;

    /// <summary>
    /// Rows are characters and columns are weapon variants; SetArrayCharacter fills all nine cells,
    /// and the row count (3) sets how many characters and image slots exist.
    /// </summary>
    Sprite[,] m_character = new Sprite[3, 3];
    int char_Index;
    public CharacterArray[] character;

    Sprite[] selectChar;   // 선택한 캐릭터 이미지
    Image[] charPos;       // 선택한 캐릭터 이미지 오브젝트
    /// <summary>
    /// Horizontal step between character images, built once in UI_Setting from imgDistance; the
    /// arrow layouts use this cached vector, while SetArrayCharacter reads imgDistance directly.
    /// </summary>
    Vector3 vec3_ImgDistance;
    

    public RectTransform imgPos;     // 캐릭터 이미지 생성 위치
    public float imgDistance = 400f; // 캐릭터 이미지 간 거리
    /// <summary>
    /// Weapon icons per character, in the same [character, slot] layout as m_character; weaponPos
    /// shows one row at a time.
    /// </summary>
    Sprite[,] m_weapon = new Sprite[3, 3];

    /// <summary>
    /// Last weapon button pressed; it is not reset when the character changes, so the saved
    /// WeaponIndex is the last weapon clicked on any character.
    /// </summary>
    int weapon_Index;
    public WeaponArray[] weapon;             // 선택한 무기 이미지

    Image[] weaponPos;
    public GameObject btnLeft;
    public GameObject btnRight;
    public Image playerImage;

    public float movingSpeed = 10.0f;    
    public int stageClear;

    /// <summary>
    /// Sets the character index. Setting it also toggles the arrow buttons and refreshes the three
    /// weapon icons for that character.
    /// </summary>
    public int SelectCharacter
    {
        get
        {
            return char_Index;
        }
        set
        {
            // No range check happens here: the arrow handlers step by one within 0–2, and any
            // other value throws when it indexes m_weapon below.
            char_Index = value;
            // With three characters, index 0 hides the left arrow, 1 shows both and 2 hides the
            // right one; stepping by one from 0 or 2 always passes through 1, which turns the
            // other arrow back on.
            if (char_Index <= 0)
            {
                btnLeft.SetActive(false);
            }
            else if (char_Index > 0 && char_Index < 2)
            {
                btnLeft.SetActive(true);
                btnRight.SetActive(true);
            }
            else if (char_Index >= 2)
            {
                btnRight.SetActive(false);
            }
            for (int i = 0; i < m_character.GetLength(0); i++)
            {
                // Example: setting 1 shows m_weapon[1,0], [1,1] and [1,2] in the three weapon
                // slots.
                weaponPos[i].overrideSprite = m_weapon[char_Index, i];
            }
        }
    }

    /// <summary>
    /// SetArrayWeapon must run before anything reads weaponPos, since SelectCharacter's setter
    /// writes into it.
    /// </summary>
    void Start()
    {
        UI_Setting();
        SetArrayWeapon();
        SetArrayCharacter();
    }
    void UI_Setting()
    {
        // GameObject.Find skips inactive objects, so the popup is reached through its parent's
        // Transform.Find, which also returns inactive children.
        panel = GameObject.Find("Canvas").transform.Find("Pn_Popup").gameObject;
        btnLeft = GameObject.Find("Btn_Left");
        btnRight = GameObject.Find("Btn_Right");
        panel.SetActive(false);

        vec3_ImgDistance = Vector3.right * imgDistance;
        // char_Index is still 0 at this point, so the left arrow starts hidden and the right one
        // shown.
        if (char_Index <= 0)
        {
            btnLeft.SetActive(false);
        }
        else
        {
            btnLeft.SetActive(true);
        }
        if (char_Index > 1)
        {
            btnRight.SetActive(false);
        }
        else
        {
            btnRight.SetActive(true);
        }
    }
    void SetArrayCharacter()
    {
       
        selectChar = new Sprite[m_character.GetLength(0)];
        charPos = new Image[m_character.GetLength(0)];

        m_character[0, 0] =  Resources.Load<Sprite>("ImageResources/Character_Front/character1/character1_1");
        m_character[0, 1] =  Resources.Load<Sprite>("ImageResources/Character_Front/character1/character1_2");
        m_character[0, 2] =  Resources.Load<Sprite>("ImageResources/Character_Front/character1/character1_3");

        m_character[1, 0] =  Resources.Load<Sprite>("ImageResources/Character_Front/character2/character2_1");
        m_character[1, 1] =  Resources.Load<Sprite>("ImageResources/Character_Front/character2/character2_2");
        m_character[1, 2] =  Resources.Load<Sprite>("ImageResources/Character_Front/character2/character2_3");

        m_character[2, 0] =  Resources.Load<Sprite>("ImageResources/Character_Front/character3/character3_1");
        m_character[2, 1] =  Resources.Load<Sprite>("ImageResources/Character_Front/character3/character3_2");
        m_character[2, 2] =  Resources.Load<Sprite>("ImageResources/Character_Front/character3/character3_3");

        for (int i = 0; i < m_character.GetLength(0); i++)
        {
            // Clones get a (Clone) suffix on their names, so later Find calls for Img_CharacterPos
            // keep returning the template; the template stays findable because only its Image is
            // disabled after the loop.
            charPos[i] = Instantiate(GameObject.Find("Img_CharacterPos")).GetComponent<Image>();
            charPos[i].transform.parent = GameObject.Find("Canvas").transform;
            // Reparenting keeps world scale, so the scale is reset to one under the Canvas.
            charPos[i].transform.localScale = Vector3.one;
            // Each image starts on its character's weapon-0 variant.
            charPos[i].overrideSprite = m_character[i, 0];

            // Clones go right after the template in sibling order, so they draw above it and in
            // index order.
            int siblingIndex = GameObject.Find("Img_CharacterPos").transform.GetSiblingIndex() + 1;
            charPos[i].transform.SetSiblingIndex(siblingIndex + i);

            // With imgDistance 400 the images land at 0, 400 and 800 to the right of imgPos, so
            // character 0 starts on imgPos as the selected one.
            charPos[i].rectTransform.position = imgPos.position + Vector3.right * imgDistance * i;
            Debug.Log("생성!");
        }

        // 원본 파일 끔
        GameObject.Find("Img_CharacterPos").GetComponent<Image>().enabled = false;
    }

    void SetArrayWeapon()
    {
        // 무기 배열 설정
        weaponPos = new Image[m_weapon.GetLength(0)];
        weaponPos[0] = GameObject.Find("Img_Weapon1").GetComponent<Image>();
        weaponPos[1] = GameObject.Find("Img_Weapon2").GetComponent<Image>();
        weaponPos[2] = GameObject.Find("Img_Weapon3").GetComponent<Image>();

        // 무기 이미지 로드
        m_weapon[0, 0] = Resources.Load<Sprite>("ImageResources/Weapon/ch1_weapon1");
        m_weapon[0, 1] =  Resources.Load<Sprite>("ImageResources/Weapon_Edit/ch1_weapon2");
        m_weapon[0, 2] =  Resources.Load<Sprite>("ImageResources/Weapon_Edit/ch1_weapon3");

        // 무기 이미지 로드
        m_weapon[1, 0] =  Resources.Load<Sprite>("ImageResources/Weapon_Edit/ch2_weapon1");
        m_weapon[1, 1] =  Resources.Load<Sprite>("ImageResources/Weapon_Edit/ch2_weapon2");
        m_weapon[1, 2] =  Resources.Load<Sprite>("ImageResources/Weapon_Edit/ch2_weapon3");

        // 무기 이미지 로드
        m_weapon[2, 0] =  Resources.Load<Sprite>("ImageResources/Weapon_Edit/ch3_weapon1");
        m_weapon[2, 1] =  Resources.Load<Sprite>("ImageResources/Weapon/ch3_weapon2");
        m_weapon[2, 2] =  Resources.Load<Sprite>("ImageResources/Weapon_Edit/ch3_weapon3");

        for (int i = 0; i < m_character.GetLength(0); i++)
        {
            // char_Index is 0 here, so the icons start on character 0's weapons.
            weaponPos[i].overrideSprite = m_weapon[char_Index, i];
        }
    }

    public void OnClickWeapon1()
    {
        weapon_Index = 0;
        // Only the selected character's image changes, to the variant for this weapon; the other
        // images keep their last sprite.
        charPos[char_Index].overrideSprite = m_character[char_Index, weapon_Index];
    }
    public void OnClickWeapon2()
    {
        weapon_Index = 1;
        charPos[char_Index].overrideSprite = m_character[char_Index, weapon_Index];
    }
    public void OnClickWeapon3()
    {
        weapon_Index = 2;
        charPos[char_Index].overrideSprite = m_character[char_Index, weapon_Index];
    }


    // 선택 해보기 전 확인 창
    public void OnClickSelect()
    {
        panel.SetActive(true);
        StartCoroutine(panel.GetComponent<FadeEffect>().FadeOut());
    }

    // 확인 창에서 선택
    public void OnClickPopUpSelect()
    {
        // GameManager.LoadCharacter and LoadWeapon read these keys in the stage scene, defaulting
        // to 0 when they are absent.
        PlayerPrefs.SetInt("CharIndex", char_Index);
        PlayerPrefs.SetInt("WeaponIndex", weapon_Index);
        SceneManager.LoadScene("Main");
    }

    // 확인 창에서 취소
    public void OnClickPopUpCancel()
    {
        StartCoroutine(panel.GetComponent<FadeEffect>().FadeIn());
        // The panel is switched off 0.2 seconds before fadeTime elapses; with a fadeTime of 1,
        // PanelSetOff runs at 0.8 s.
        Invoke("PanelSetOff", panel.GetComponent<FadeEffect>().fadeTime - 0.2f);
    }

    void PanelSetOff()
    {
        panel.SetActive(false);
    }

    // 이전 캐릭터 선택
    public void OnClickLeftCharacter()
    {
        // Index 0 has no left neighbour, so the press is ignored there.
        if (char_Index > 0)
        {
            SelectCharacter--;
            // Switches on the new index, and each layout puts the selected image on imgPos: at 1,
            // i runs from -1 to 1, so images 0, 1 and 2 sit at -400, 0 and +400 (imgDistance 400);
            // at 0 they sit at 0, 400 and 800.
            switch (char_Index)
            {
                case 0:
                    for (int i = 0; i < m_character.GetLength(0) - char_Index; i++)
                    {
                        charPos[char_Index + i].rectTransform.position = imgPos.position + vec3_ImgDistance * i;
                    }
                    break;

                case 1:
                    for (int i = -1; i < m_character.GetLength(0) - char_Index; i++)
                    {
                        charPos[char_Index + i].rectTransform.position = imgPos.position + vec3_ImgDistance * i;
                    }
                    break;

                case 2:
                    for (int i = -2; i < m_character.GetLength(0) - char_Index; i++)
                    {
                        charPos[char_Index + i].rectTransform.position = imgPos.position - vec3_ImgDistance * i;
                    }
                    break;

                default:
                    break;
            }
        }
    }


    void SmoothMoveSelect()
    {
        if (char_Index < 2)
        {
            charPos[char_Index].transform.position = Vector3.Lerp(charPos[char_Index].transform.position, charPos[char_Index + 1].transform.position, movingSpeed * Time.deltaTime);
        }
        if (char_Index > 0)
        {
            charPos[char_Index].transform.position = Vector3.Lerp(charPos[char_Index].transform.position, charPos[char_Index - 1].transform.position, movingSpeed * Time.deltaTime);
        }
    }

    // 다음 캐릭터 선택
    public void OnClickRightCharacter()
    {
        // The bound is the last row of m_character, which is 2.
        if (char_Index < m_character.GetLength(0) - 1)
        {
            SelectCharacter++;
            // At 2, i runs from -2 to 0, so images 0, 1 and 2 move to -800, -400 and 0, which
            // leaves character 2 on imgPos; at 1 the layout matches the left arrow's.
            switch (char_Index)
            {
                case 0:
                    for (int i = 0; i < m_character.GetLength(0) - char_Index; i++)
                    {
                        charPos[char_Index + i].rectTransform.position = imgPos.position + (vec3_ImgDistance * i);
                    }
                    break;

                case 1:
                    for (int i = -1; i < m_character.GetLength(0) - char_Index; i++)
                    {
                        charPos[char_Index + i].rectTransform.position = imgPos.position + (vec3_ImgDistance * i);
                    }
                    break;

                case 2:
                    for (int i = -2; i < m_character.GetLength(0) - char_Index; i++)
                    {
                        charPos[char_Index + i].rectTransform.position = imgPos.position + (vec3_ImgDistance * i);
                    }
                    break;

                default:
                    break;
            }
        }
    }
}
