/*
 * Drives a level-selection menu. On every enable it collects the tagged level buttons once, hides
 * the buttons from RasporedNivoa.instance.ukupnoNivoa up to sviNivoi, restyles each unlocked
 * button from PlayerPrefsController.instance.pointsArray, and highlights the level that matches
 * LevelController.currentLevelID. SelectLevel moves that highlight by switching children 7 to 10
 * off on the old button and on the new one. PlaySelected passes selectedID to the LevelController
 * on the main camera and swaps the screens.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelChoese : MonoBehaviour
{

    public GameObject startScreen, levelsScreen;
    /// <summary>
    /// Tagged buttons, indexed by the same level index as pointsArray. Every button is expected to
    /// share one child layout, because children are reached only by position.
    /// </summary>
    private GameObject[] scores;
    private LevelController lvlController;
    /// <summary>
    /// Index of the button whose highlight children are on. SelectLevel reads it to clear that
    /// button before it moves the highlight.
    /// </summary>
    private int selectedID;

    // Use this for initialization
    void Start()
    {
        // PlaySelected depends on this, so the main camera must carry a LevelController.
        lvlController = Camera.main.GetComponent<LevelController>();
        int selectedID = RasporedNivoa.instance.UzmiIndexPoID(LevelController.currentLevelID);
        this.selectedID = selectedID;
    }

    void OnEnable()
    {
        // The tag search runs only once per component. Later enables reuse the same array.
        if (scores == null)
        {
            scores = GameObject.FindGameObjectsWithTag("LevelButton");
        }
        SetLevelsScore();
        StartCoroutine(LevelController.ObrisiResurse());
    }

    public void SetLevelsScore()
    {
        // For example, with ukupnoNivoa 10 and sviNivoi 12, the parents of buttons 10 and 11 are
        // hidden.
        for (int i = RasporedNivoa.instance.ukupnoNivoa; i < RasporedNivoa.instance.sviNivoi; i++)
        {
            scores[i].transform.parent.gameObject.SetActive(false);
        }
        // Selection runs before the restyling, so each opening of the menu also plays the click
        // sound from SelectLevel.
        int selectedID = RasporedNivoa.instance.UzmiIndexPoID(LevelController.currentLevelID);
        this.SelectLevel(selectedID);
        // Only progress + 1 buttons are restyled. With progress 3, buttons 0 to 3 change and later
        // buttons keep whatever state the scene gives them.
        for (int i = 0; i < PlayerPrefs.GetInt("progress") + 1; i++)
        {
            scores[i].transform.parent.GetChild(1).gameObject.SetActive(false);
            // This branch shows child 3 and gives child 5 dark text with no outline.
            if (PlayerPrefsController.instance.pointsArray[i] == -2)//akko prepreka
            {
                scores[i].transform.GetChild(3).gameObject.SetActive(true);
                scores[i].transform.GetChild(5).gameObject.SetActive(true);
                scores[i].transform.GetChild(5).GetComponent<Text>().color = new Color32(38, 36, 37, 255);
                scores[i].transform.GetChild(5).GetComponent<Outline>().enabled = false;
                scores[i].transform.GetChild(4).gameObject.SetActive(false);
                scores[i].transform.GetChild(6).GetComponent<Button>().interactable = true;
                scores[i].transform.GetChild(2).gameObject.SetActive(false);
                scores[i].transform.parent.GetChild(1).gameObject.SetActive(false);
            }
            else if (PlayerPrefsController.instance.pointsArray[i] == -1)//akko nije izigran nivo
            {
                scores[i].transform.GetChild(3).gameObject.SetActive(false);
                scores[i].transform.GetChild(5).GetComponent<Text>().color = new Color32(254, 248, 194, 255);
                scores[i].transform.GetChild(5).GetComponent<Outline>().enabled = true;
                scores[i].transform.GetChild(4).gameObject.SetActive(false);
                scores[i].transform.GetChild(5).gameObject.SetActive(true);
                scores[i].transform.GetChild(6).GetComponent<Button>().interactable = true;
                scores[i].transform.GetChild(2).gameObject.SetActive(false);
            }
            else if (PlayerPrefsController.instance.pointsArray[i] >= 0)//akko zabrojano
            {
                scores[i].transform.GetChild(3).gameObject.SetActive(false);
                scores[i].transform.GetChild(5).GetComponent<Text>().color = new Color32(254, 248, 194, 255); //kad je zabrojano
                scores[i].transform.GetChild(5).GetComponent<Outline>().enabled = true;
                scores[i].transform.GetChild(4).gameObject.SetActive(false);
                scores[i].transform.GetChild(5).gameObject.SetActive(true);
                scores[i].transform.GetChild(6).GetComponent<Button>().interactable = true;
                scores[i].transform.parent.GetChild(1).gameObject.SetActive(false);
                scores[i].transform.GetChild(2).gameObject.SetActive(true);
            }
            else
            {
                scores[i].transform.GetChild(3).gameObject.SetActive(false);
                scores[i].transform.GetChild(5).GetComponent<Text>().color = new Color32(254, 248, 194, 255);
                scores[i].transform.GetChild(5).GetComponent<Outline>().enabled = true;
                scores[i].transform.GetChild(4).gameObject.SetActive(false);
                scores[i].transform.GetChild(5).gameObject.SetActive(true);
                scores[i].transform.GetChild(6).GetComponent<Button>().interactable = true;
                scores[i].transform.GetChild(2).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// id must be a valid index into both scores and pointsArray.
    /// </summary>
    public void SelectLevel(int id)
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
        // Children 7 to 10 are all cleared because either pair may be lit, depending on the old
        // score.
        scores[selectedID].transform.GetChild(7).gameObject.SetActive(false);
        scores[selectedID].transform.GetChild(8).gameObject.SetActive(false);
        scores[selectedID].transform.GetChild(9).gameObject.SetActive(false);
        scores[selectedID].transform.GetChild(10).gameObject.SetActive(false);

        selectedID = id;
        // Only a score of 0 or more lights the 9/10 pair. All negative values light 7/8.
        if (PlayerPrefsController.instance.pointsArray[id] == -2)
        {
            scores[id].transform.GetChild(7).gameObject.SetActive(true);
            scores[id].transform.GetChild(8).gameObject.SetActive(true);
        }
        else if (PlayerPrefsController.instance.pointsArray[id] >= 0)
        {
            scores[id].transform.GetChild(9).gameObject.SetActive(true);
            scores[id].transform.GetChild(10).gameObject.SetActive(true);
        }
        else
        {
            scores[id].transform.GetChild(7).gameObject.SetActive(true);
            scores[id].transform.GetChild(8).gameObject.SetActive(true);
        }
    }

    public void PlaySelected()
    {
        // The flag is set before ToLevel so that the call can see it.
        LevelController.transformGivenID = true;
        lvlController.ToLevel(selectedID);

        // The screens are swapped after ToLevel, and the timer starts last.
        levelsScreen.SetActive(true);
        startScreen.SetActive(false);
        lvlController.StartTimer(true);
    }
}
