/*
 * Toggles a room light: Switch flips between LightOff, which tints objectsColor with lightOffColor
 * and swaps objectToShow and objectToHide, and LightOn, which reverses that and enables the
 * keypad. The sifra object appears only when the light is off and both Roll and Laptop have been
 * called. Check and CheckPlatno show it after a delay, and Update hides it every frame while the
 * light is on.
 */
using UnityEngine;

public class Prekidac : MonoBehaviour {
    public bool isLightOff;
    public SpriteRenderer[] objectsColor;
    public GameObject[] objectToShow;
    public GameObject[] objectToHide;
    public BoxCollider keypad;
    public GameObject sifra;

    public SpriteRenderer keypadSR;

    public Color32 lightOffColor;

    /// <summary>
    /// Set by Roll and Laptop; nothing in this class clears either flag.
    /// </summary>
    private bool RollUp;

    private bool laptop;
    // Use this for initialization
    void Start()
    {
        laptop = false;
        RollUp = false;
        // The inspector value of isLightOff is overwritten, so the scene always starts lit.
        isLightOff = false;

     
    }

    // Update is called once per frame
    void Update()
    {
        if (isLightOff == false)
        {
         
            if(sifra!=null)
            {
                sifra.SetActive(false);
            }
            
        }
   
    }

    public void Switch()
    {
        if (isLightOff == true)
        {
            LightOn();
        }
        else if (isLightOff == false)
        {
            LightOff();
        }
    }

    void LightOff()
    {

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LIGHTS_OFF);
        // Turning off with both flags set shows sifra immediately, without the delay Check uses.
        if(RollUp == true && laptop == true)
        {
            if(sifra!=null)
            {
                sifra.SetActive(true);
            }
          
        }

        foreach(SpriteRenderer c in objectsColor)
        {
            if(c!=null)
            {
                if (c.GetComponent<SpriteRenderer>() != null)
                {
                        c.color = lightOffColor;
                }
            }
           
        }

        if (objectToShow != null)
        {
            foreach (GameObject g in objectToShow)
            {

                g.SetActive(true);
            }
        }
        if (objectToHide != null)
        {
            foreach (GameObject g in objectToHide)
            {

                g.SetActive(false);

            }
        }

        isLightOff = true;
    }

   void LightOn()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LIGHTS_ON);
        if (RollUp == true && laptop == true)
        {
            if (sifra != null)
            {
                sifra.SetActive(false);
            }
        }
        // The keypad collider is enabled on light on but never disabled here.
        if(keypad!=null)
        {
            keypad.enabled = true;

        }
    

        foreach (SpriteRenderer c in objectsColor)
        {
            if (c != null)
            {
                c.color = Color.white;
            }
        }

        if (objectToShow != null)
        {
            foreach (GameObject g in objectToShow)
            {

                g.SetActive(false);
            }
        }

        if (objectToHide != null)
        {
            foreach (GameObject g in objectToHide)
            {

                g.SetActive(true);

            }
        }

        isLightOff = false;

    }


    public void Roll()
    {
        RollUp = true;
    }

    public void Delete()
    {
        // Destroys the collider component itself rather than disabling it.
        Destroy(GetComponent<BoxCollider>());
    }

    public void Laptop()
    {
        laptop = true;
    }

    public void Check()
    {
        if(laptop == true && RollUp == true && isLightOff == true)
        {
            Invoke("Show", 1f);
        }
    }

    /// <summary>
    /// Rechecks isLightOff because the light may be switched back on during the Invoke delay.
    /// </summary>
    private void Show()
    {
        if(sifra!=null && isLightOff == true)
        {
            sifra.SetActive(true);
        }

    }

    /// <summary>
    /// Same as Check but with a 0.4 s delay.
    /// </summary>
    public void CheckPlatno()
    {
        if(RollUp == true && laptop == true && isLightOff == true)
        {
            Invoke("Show", 0.4f);
        }
    }


}
