/*
 * Persistent singleton that builds the level order. Awake loads the stored order of the 100
 * original levels, or uses 0 to 99 for a first run. FixLevels must be called after Awake: it may
 * swap in oldLevelsOrder, then runs CreateList. CreateList builds finalList from played levels,
 * the remaining originals and 40 new levels (ids 100 to 139), then saves the resulting id order.
 * The navigation methods map level ids to list positions, wrapping at both ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class RasporedNivoa : MonoBehaviour
{

    public static RasporedNivoa instance;


    public bool rasporedUcitan;

    int[] raspored;
    int start;


    public List<OneLevel> finalList;
    public int ukupnoNivoa;
    public int sviNivoi;

    int[] points;

    public List<OneLevel> newLevels;
    int[] oldLevelsOrder = { 0, 1, 2, 3, 4, 55, 6, 7, 8, 9, 10, 11, 12, 70, 14, 40, 16, 17, 18, 19, 20, 21, 22, 23, 24, 5, 47, 27, 28, 86, 30, 31, 32, 33, 34, 35, 36, 25, 38, 39, 15, 41, 42, 60, 44, 45, 46, 26, 48, 49, 50, 51, 52, 53, 54, 37, 56, 57, 58, 59, 43, 61, 62, 63, 64, 65, 66, 67, 68, 69, 13, 71, 72, 73, 74, 75, 76, 77, 78, 79, 80, 81, 82, 83, 84, 85, 29, 87, 88, 89, 90, 91, 92, 93, 94, 95, 96, 97, 98, 99 };
    int[] placesForNewLevels = { 12, 16, 17, 23, 28, 31, 36, 43, 47, 52, 57, 62, 70, 76, 81, 88, 92, 100, 105, 112, 119, 124, 126,136,137,67,135,102,84,56,131,15,51,82,138,99,116,66,41,27 };



    int[] TestOldLevelsOrder = { 0, 1, 2, 3, 108, 122, 124, 102, 105, 113, 116, 111, 120, 100, 103, 114, 123, 109, 106, 118, 112, 119, 104, 101, 115, 107, 117, 110, 121, 86, 70, 31, 32, 33, 34, 35, 36, 25, 38, 39, 15, 41, 42, 60, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 43, 61, 62, 63, 64, 65, 66, 67, 68, 69, 13, 71, 72, 73, 74, 75, 76, 77, 78, 79, 80, 81, 82, 83, 84, 85, 29, 87, 88, 89, 90, 91, 92, 93, 94, 95, 96, 97, 98, 99 };

    public bool testOld=false;
    void Awake()
    {
        // A later instance returns here and does not mark itself DontDestroyOnLoad.
        if (instance != null)
        {
            return;
        }
        instance = this;
        TestOldUsers();
        // placesForNewLevels has 40 entries, so this is 140 until CreateList sets the real count.
        ukupnoNivoa = 100+ (int)placesForNewLevels.Length;
        sviNivoi = ukupnoNivoa;
        Debug.Log("RASPORED NIVOA AWAKE sviNivoi=" + sviNivoi + " ukupnoNivoa=" + ukupnoNivoa);
        start = PlayerPrefs.GetInt("start");
        DontDestroyOnLoad(gameObject);





        raspored = new int[100];

        // UsnimiPrefNiz and TestOldUsers write novi_korisnik, so its presence means a stored order
        // exists. In test mode, the order saved by TestOldUsers is read back here.
        if (PlayerPrefs.HasKey("novi_korisnik"))
        {
            UcitajPrefNiz();
        }
        else
        {
            for (int i = 0; i < 100; i++)
            {
                raspored[i] = i;
            }
        }

        points = PlayerPrefsX.GetIntArray("points");
    }

    void CreateList()
    {

        
        int currentProgress = PlayerPrefs.GetInt("progress");


       
        // The bound is inclusive: progress 20 gives 21 entries at places 0 to 20. raspored must be
        // longer than the progress value.
        for (int i = 0; i <= currentProgress; i++)
        {
            OneLevel l = new OneLevel();
            l.place = i;
            l.index = raspored[i];
            l.name = "Level " + raspored[i];

            
            finalList.Add(l);
        }

        for (int i = 0; i < 100; i++)
        {
            // Adds every original level that is not yet listed, in oldLevelsOrder order.
            if (finalList.Find(x => x.index == oldLevelsOrder[i]) == null)
            {
               

                OneLevel newLevel = new OneLevel();
                newLevel.index = oldLevelsOrder[i];
                newLevel.name = "Level " +  oldLevelsOrder[i];
                newLevel.place= finalList.Count-1;


                finalList.Add(newLevel);
            }
        }

        newLevels = new List<OneLevel>();
        for (int i = 0; i < placesForNewLevels.Length; i++)
        {
            OneLevel lvl = new OneLevel();
            lvl.index = 100 + i;
            lvl.name = "Level " + (100 + i);

            lvl.place = placesForNewLevels[i];
            

            newLevels.Add(lvl);
        }


        // Sorting by ascending place makes each insert land at its intended position, because
        // later inserts never shift earlier ones.
        newLevels.Sort((x, y) => x.place.CompareTo(y.place));

        int insertOffset = 0;
        for (int i = 0; i < newLevels.Count; i++)
        {
            // A new level already present, for example from a previously saved order, is neither
            // inserted nor counted.
            if (finalList.Find(x => x.index == newLevels[i].index) == null)
            {
                // Places inside the played range are skipped, and insertOffset counts them. With
                // progress 20, places 12, 15, 16, 17 and 23 are skipped (offset 5). Place 27 then
                // exceeds 25 and is inserted at 22. Skipped levels are not added to finalList.
                if (newLevels[i].place > currentProgress + insertOffset)
                {
                    finalList.Insert(newLevels[i].place - insertOffset, newLevels[i]);
                }
                else
                {
                    insertOffset++;
                }
            }
        }

        Debug.Log("<><><><><> RASPORED NIVOA level count="+ finalList.Count);
        ukupnoNivoa = finalList.Count;
        // The saved order now holds ids. UsnimiPrefNiz also sets novih_25, which stops FixLevels
        // from resetting to oldLevelsOrder again.
        raspored = new int[finalList.Count];

        for (int i = 0; i < finalList.Count; i++)
        {
            raspored[i] = finalList[i].index;
        }

        UsnimiPrefNiz();

        rasporedUcitan = true;


    }
    public void FixLevels() {


        // The test branch sets the version flags, lists the first 100 stored ids without places
        // and skips CreateList.
        if(testOld)
        {
            PlayerPrefsController.startedInVersion_1_3 = true;
            PlayerPrefsController.lastVersion = false;
            PlayerPrefsController.startedInVersion_1_0 = false;
            for (int i = 0; i < 100; i++)
            {
                OneLevel l = new OneLevel();
                l.index = raspored[i];
                l.name = "Level " + raspored[i];


                finalList.Add(l);
            }

            PlayerPrefs.DeleteKey(PlayerPrefsController.lastVersion_key);

            rasporedUcitan = true;


            return;
        }

        // FIXING RASPORED LEVELS

        if (PlayerPrefsController.lastVersion && !PlayerPrefs.HasKey("novih_25")) {

            raspored = new int[100];
            

            for (int i = 0; i < oldLevelsOrder.Length; i++)
            {
                raspored[i] = oldLevelsOrder[i];
            }
        }

        // PRAVLJENJE NOVOG RASPOREDA UKLJUCUJUCI KOMPLETNE NOVE LEVELE

        finalList = new List<OneLevel>();
       
        CreateList();
        

    }
	public void TestOldUsers()
	{
		if (testOld) {
			PlayerPrefs.SetInt ("novi_korisnik", 1);
			raspored = TestOldLevelsOrder;
			UsnimiPrefNiz ();
		}
	}


    public void ReturnToMainScene() {


        // Delay runs after 3 seconds through Invoke and loads build index 1 asynchronously.
        Invoke("Delay",3);
    }

    void Delay()
    {
        SceneManager.LoadSceneAsync(1);

    }

    public int UzmiIndexPoID(int id)
    {
        // An id that is not found returns position 0.
        int index = 0;
        for (int i = 0; i < finalList.Count; i++)
        {
            if (finalList[i].index == id)
            {
                index = i;
                break;
            }
        }

        return index;

    }

    public int UzmiIDPoIndexu(int index) {

        try { 
            return finalList[index].index;

        } catch (Exception) {

            // An out-of-range position falls back to the first level. With an empty list, this
            // line throws as well.
            return finalList[0].index;

        }
    }

    public int UzmiSledeci(int currentID)
    {


        int current_raspored_index = UzmiIndexPoID(currentID);
        current_raspored_index++;

        // Wraps from the last position back to 0. An unknown id starts at position 0, so it
        // returns the second level.
        current_raspored_index = current_raspored_index >= finalList.Count ? 0 : current_raspored_index;

        
        return finalList[current_raspored_index].index;


    }


    public int LevelsCount() {

        return finalList.Count;

    }

	void UsnimiPrefNiz()
	{
		PlayerPrefs.SetInt ("novi_korisnik", 1);
        PlayerPrefs.SetInt("novih_25",1);
		PlayerPrefsX.SetIntArray ("novi_raspored_nivoa", raspored);
	}

    void UsnimiRasporedSaNovimNivoima()
    {
  
        PlayerPrefsX.SetIntArray("novi_raspored_nivoa", raspored);
        PlayerPrefs.SetInt("usnimljen_raspored", 1);
    }




	void UcitajPrefNiz()
	{
		raspored =  PlayerPrefsX.GetIntArray ("novi_raspored_nivoa");
	}


	public void SetTestMode(string arg)
	{
		// arg is not used.
		testOld = true;
		TestOldUsers ();
	}


    public int GetPreviousOne(int currentID)
    {


        int current_raspored_index = UzmiIndexPoID(currentID);
        current_raspored_index--;

        // From position 0, wraps to the last level.
        current_raspored_index = current_raspored_index < 0 ? finalList.Count-1 : current_raspored_index;


        return finalList[current_raspored_index].index;

    }


    /// <summary>
    /// index is the level id and place is its intended list position. The test branch leaves place
    /// at 0.
    /// </summary>
    [System.Serializable]
    public class OneLevel {

		public string name;
		public int index;
		public int place;

	}

}
