/*
 * Loads two sprites by name from Resources and lets two click handlers show either one on
 * display's Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
    public Sprite[] img; 
    public Image img2;
    public GameObject display;
    
    // Start is called before the first frame update
    void Start()
    {   
        // Writes into the inspector-sized array, which must already hold at least two slots; a
        // missing resource leaves null, which the log below reports.
        img[0] = Resources.Load<Sprite>("blue");
        img[1] = Resources.Load<Sprite>("orange");
        
        if(img[0] != null)
        {
            print("dfasdfasdfasdf");
        }
        else if(img[0] == null)
        {
            print("널 떴다!!!");
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnClickBlue()
    {
        display.GetComponent<Image>().overrideSprite = img[0];
    }

    public void OnClickOrange()
    {
        display.GetComponent<Image>().overrideSprite = img[1];        
    }

    
}
