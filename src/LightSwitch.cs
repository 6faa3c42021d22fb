/*
 * Toggles a scene between a lit and a dark state. Switch reads isLightOff and calls LightOff or
 * LightOn, which recolour the listed sprites, swap which objects are active and play a sound.
 */
using UnityEngine;

public class LightSwitch : MonoBehaviour
{
    public bool isLightOff;
    public SpriteRenderer[] objectsColor;
    public GameObject[] objectToShow;
    public GameObject[] objectToHide;
    public BoxCollider keypad;
    public SpriteRenderer keypadSR;
    public Color32 lightOffColor;

    /// <summary>
    /// Always starts lit, overriding any value set in the inspector.
    /// </summary>
    private void Start()
    {
        isLightOff = false;
    }

    private void Update()
    {
        
    }

    public void Switch()
    {
        if (isLightOff)
        {
            LightOn();
        }
        else if (!isLightOff)
        {
            LightOff();
        }
        
        
    }

    private void LightOff()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LIGHTS_OFF);
        
        // Every listed sprite is tinted with lightOffColor, and objectToShow and objectToHide swap
        // roles compared with LightOn.
        foreach (var item in objectsColor)
        {
            var sr = item.GetComponent<SpriteRenderer>();
            item.color = lightOffColor;
        }

        if (objectToShow != null)
        {
            foreach (var item in objectToShow)
            {
                item.SetActive(true);
            }
        }

        if (objectToHide != null)
        {
            foreach (var item in objectToHide)
            {
                item.SetActive(false);
            }
        }

        isLightOff = true;
    }

    private void LightOn()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LIGHTS_ON);
        
        // The keypad collider is enabled only here; LightOff leaves it as it is.
        keypad.enabled = true;
        foreach (var item in objectsColor)
        {
            var sr = item.GetComponent<SpriteRenderer>();
            // White leaves the sprite's own colours untouched, which undoes the tint.
            item.color = Color.white;
        }

        if (objectToShow != null)
        {
            foreach (var item in objectToShow)
            {
                item.SetActive(false);
            }
        }

        if (objectToHide != null)
        {
            foreach (var item in objectToHide)
            {
                item.SetActive(true);
            }
        }

        isLightOff = false;
    }
    

}
