/*
 * Animates the player's UI image by swapping between two frames on a timer, using sprites chosen
 * by the character and weapon indexes stored in PlayerPrefs. Start loads the three-sprite set
 * once. After that, every Update advances a timer and shows frame 1 or frame 2 depending on a flag
 * that the timer flips. LoadWeapon reads the same two indexes to pick a weapon sprite from a
 * separate folder.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerAnimation : MonoBehaviour
{
    /// <summary>
    /// Whatever the inspector assigns is replaced in LoadPlayerAnim by a fresh three-slot array,
    /// filled by character and weapon.
    /// </summary>
    public Sprite[] playerAnim;
    
    private int char_Index;
    private int weapon_Index;

    Sprite weaponImage;

    private Image playerImage;

    /// <summary>
    /// Flipped each time the timer passes animChangeTime; true shows slot 1, false shows slot 2.
    /// </summary>
    private bool animChange;

    /// <summary>
    /// Seconds between frame switches; at zero or below, the flag flips on every frame.
    /// </summary>
    public float animChangeTime;
    
    private float currentTime;

    // Start is called before the first frame update
    void Start()
    {
        // Must run before the first PlayAnimation, which reads playerImage and playerAnim without
        // checks.
        LoadPlayerAnim();

    }

    // Update is called once per frame
    void Update()
    {
        PlayAnimation();

        
    }

    
    void PlayAnimation()
    {
        // Accumulates scaled frame time, so the switch rate follows elapsed time rather than frame
        // count.
        currentTime += Time.deltaTime;

        if(currentTime > animChangeTime)
        {
            animChange = !animChange;
            // Reset to zero rather than reduced by animChangeTime, so any overshoot is dropped:
            // with 0.25 s and frames of 0.1 s, the flip happens after the third frame (0.3) and
            // the next count starts again from 0.
            currentTime = 0;
        }

        if(animChange == true)
        {
            // overrideSprite takes precedence over the Image's assigned sprite without replacing
            // it.
            playerImage.overrideSprite = playerAnim[1];        
        }
        else
        {
            playerImage.overrideSprite = playerAnim[2];        
        }
    }

    void LoadPlayerAnim()
    {            
        // Allocated before the lookup, so an index pair with no matching case leaves all three
        // slots null, and PlayAnimation then assigns null.
        playerAnim = new Sprite[3];
        
        // Depends on an active scene object named exactly Img_Player that carries an Image; Find
        // returns null if there is none, and GetComponent would then throw.
        playerImage = GameObject.Find("Img_Player").GetComponent<Image>();        

        // Missing keys fall back to 0, so a first launch uses the first character with the first
        // weapon.
        char_Index = PlayerPrefs.GetInt("CharIndex", 0);
        weapon_Index = PlayerPrefs.GetInt("WeaponIndex", 0);
        
        // Only indexes 0 to 2 are handled on both levels; any other stored value matches no case.
        switch(char_Index)
        {                           
            case 0:

                // The weapon index picks one of three sprite sets within the chosen character;
                // every path keeps the same three-slot layout.
                switch(weapon_Index)
                {
                    case 0:                        
                        playerAnim[0] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch1_w1_anim1");   
                        playerAnim[1] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch1_w1_anim2");   
                        playerAnim[2] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch1_w1_anim3");   
                        break;

                    case 1:  
                        playerAnim[0] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch1_w2_anim1");   
                        playerAnim[1] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch1_w2_anim2");   
                        playerAnim[2] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch1_w2_anim3");   

                        break;

                    case 2:
                        playerAnim[0] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch1_w3_anim1");   
                        playerAnim[1] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch1_w3_anim2");   
                        playerAnim[2] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch1_w3_anim3");   
                        break;
                }
                
                break;
            
            case 1:
                switch(weapon_Index)
                {
                    case 0:
                        // Sets for characters 1 and 2 are read from the same ch1_Anim folder; only
                        // the file prefix changes with the character.
                        playerAnim[0] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch2_w1_anim1");   
                        playerAnim[1] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch2_w1_anim2");   
                        playerAnim[2] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch2_w1_anim3");   
                        break;

                    case 1:
                        playerAnim[0] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch2_w2_anim1");   
                        playerAnim[1] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch2_w2_anim2");   
                        playerAnim[2] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch2_w2_anim3");   
                        break;

                    case 2:
                        playerAnim[0] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch2_w3_anim1");   
                        playerAnim[1] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch2_w3_anim2");   
                        playerAnim[2] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch2_w3_anim3");   
                        break;
                }
                break;
            
            case 2:
                switch(weapon_Index)
                {
                    case 0:
                        playerAnim[0] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch3_w1_anim1");   
                        playerAnim[1] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch3_w1_anim2");   
                        playerAnim[2] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch3_w1_anim3");   
                        break;

                    case 1:
                        playerAnim[0] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch3_w2_anim1");   
                        playerAnim[1] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch3_w2_anim2");   
                        playerAnim[2] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch3_w2_anim3");   
                        break;

                    case 2:
                        playerAnim[0] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch3_w3_anim1");   
                        playerAnim[1] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch3_w3_anim2");   
                        playerAnim[2] = Resources.Load<Sprite>("ImageResources/Char_Animation/ch1_Anim/ch3_w3_anim3");   
                        break;
                }
                break;
        }       
    }

    /// <summary>
    /// Loads the weapon sprite for the stored character and weapon into weaponImage, using the same
    /// indexes and ranges as LoadPlayerAnim; an unmatched pair leaves weaponImage as it was.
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
                        // Each branch logs a short tag naming its character and weapon before
                        // loading.
                        print("c1w1");
                        weaponImage = Resources.Load<Sprite>("ImageResources/Weapon/ch1_weapon1");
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
