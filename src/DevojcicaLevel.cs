/*
 * Shows the current girl variant on a level's own UI Images. On Start the level registers itself
 * as DevojcicaController.currentLevel and paints its images, and the controller calls
 * PodesiDevojcicu again whenever azija flips. Sprites come from the controller's arrays at index
 * azija, so DevojcicaController.instance must already be set by the controller's Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class DevojcicaLevel : MonoBehaviour 
{
    public Image[] explainingObj;
    public Image[] oopsObj;
    public Image[] pointingObj;
    public Image[] worriedObj;
    public Image[] completeObj;
    public Image[] rateObj;
    public Image[] youWinObj;

	void Start () 
	{
        // Replaces any previously registered level, so only the latest one is repainted on a
        // variant change.
        DevojcicaController.currentLevel = this;
        PodesiDevojcicu();
	}

	

    /// <summary>
    /// Null entries are skipped, so image slots may be left empty. There is no special-offer group
    /// here, so those sprites are not applied to the level.
    /// </summary>
    public void PodesiDevojcicu()
    {
        foreach (Image img in explainingObj)
        {
            if (img != null)
            {
                img.sprite = DevojcicaController.instance.explaining[DevojcicaController.azija];
            }

        }
        foreach (Image img in oopsObj)
        {
            if (img != null)
            {
                img.sprite = DevojcicaController.instance.oops[DevojcicaController.azija];
            }
        }
        foreach (Image img in pointingObj)
        {
            if (img != null)
            {
                img.sprite = DevojcicaController.instance.pointing[DevojcicaController.azija];
            }
        }
        foreach (Image img in worriedObj)
        {
            if (img != null)
            {
                img.sprite = DevojcicaController.instance.worried[DevojcicaController.azija];
            }
        }
        foreach (Image img in completeObj)
        {
            if (img != null)
            {
                img.sprite = DevojcicaController.instance.complete[DevojcicaController.azija];
            }
        }
        foreach (Image img in rateObj)
        {
            if (img != null)
            {
                img.sprite = DevojcicaController.instance.rate[DevojcicaController.azija];
            }
        }
        foreach (Image img in youWinObj)
        {
            if (img != null)
            {
                img.sprite = DevojcicaController.instance.youWin[DevojcicaController.azija];
            }
        }
    }
}
