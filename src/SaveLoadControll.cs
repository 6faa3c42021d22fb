/*
 * Saves and restores a set of preference entries, either as numbered binary slot files under
 * Application.persistentDataPath or as a byte array handed to and from other code. Keys to save
 * come from "LISTA<n>" entries, each holding a key and a type code separated by "###". Values of
 * types 1, 2 and 3 go into the float, int and string lists of a serializable container. Loading
 * clears the preferences and writes the stored entries back. For each existing slot, a summary
 * (device, time, level, coins, hints, skips) is copied into per-slot string keys for the save/load
 * screen, and those summary keys are left out of every save.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class SaveLoadControll : MonoBehaviour {

	/// <summary>
	/// Static instance, set by the first Awake and kept across scene loads.
	/// </summary>
	public static SaveLoadControll control;


	
	/// <summary>
	/// Most recently deserialized container, filled by SetPlayerData, SacekajIUcitaj and
	/// PodesiLoadSaveEkranNaPocetku. SacekajIUcitajSaGooglePlay and Zapamti_U_Player_PrefsNaPocetku
	/// read it, so one of those fillers must run before them.
	/// </summary>
	private PlayerPrefsData loadovani_podaci;

	/// <summary>
	/// Two-digit month strings indexed by Month-1, so month 3 gives "03".
	/// </summary>
	string[] meseci = new string[]{"01","02","03","04","05","06","07","08","09","10","11","12"};


	/// <summary>
	/// Slot number used as the suffix of the summary keys. It is set before each
	/// Zapamti_U_Player_PrefsNaPocetku call, and after the slot scan it holds the highest existing
	/// slot number.
	/// </summary>
	public static int brojZaUcitavanjeVremenaFajla;
	/// <summary>
	/// The first instance keeps its object across scenes and any later one destroys its own. The
	/// key list is loaded on every Awake, including in a duplicate that is being destroyed.
	/// </summary>
	void Awake()
	{
		if(control == null)
		{
			DontDestroyOnLoad(this.gameObject);
			control = this;
		}
		else if(control != this)
		{
			Destroy(this.gameObject);
		}
		PlayerPrefs.UcitajListu();
	}

	void OnApplicationPause(bool paused) {

		// The list is written out when the app pauses and read back when it resumes.
		if(paused)
		{
			PlayerPrefs.SacuvajCeluListu();
		}else
		{
			PlayerPrefs.UcitajListu();
		}
	}


	void OnApplicationQuit()
	{
		PlayerPrefs.SacuvajCeluListu();
	}

	void Update () {
		
	}


    bool DaLiDaSkipujeKljuc (string kljuc)
	{
		// This is a prefix match, so "VremeCuvanja7" and any other key starting with these words
		// is skipped. These are the per-slot summary keys, so a save never carries other slots'
		// summaries.
		if(    kljuc.StartsWith("imeUredjaja")
		    ||kljuc.StartsWith("VremeCuvanja")
		    ||kljuc.StartsWith("TrenutniLevelZaLoadSave")
            || kljuc.StartsWith("brojKoinaZaLoadSave")
            || kljuc.StartsWith("brojHintovaZaLoadSave")
            || kljuc.StartsWith("brojSkipovaZaLoadSave")
            )
		{
			return true;
		}else
		{
			return false;
		}

	}



    public void AutoSave()
	{
	}


	string VratiFormatiranoVreme()
	{
		string vracanje ="";

		// For month 3, day 5 and year Y the result is "03.05.Y - " followed by the long time
		// string, whose format follows the current culture.
		vracanje += meseci[System.DateTime.Now.Month-1] +".";

		int danZaFormat = System.DateTime.Now.Day;

		vracanje += (danZaFormat<10?"0"+danZaFormat.ToString():danZaFormat.ToString()) +".";
		vracanje += System.DateTime.Now.Year.ToString()+" - ";
		vracanje += System.DateTime.Now.ToLongTimeString();




		return vracanje;
	}



	public void SaveGame(int brojka)
	{
		// The list is written before it is walked, so the LISTA entries match the current keys.
		PlayerPrefs.SacuvajCeluListu ();

		// Slot 3 gives "<persistentDataPath>/playerInfo3.dat", and File.Create overwrites an
		// existing slot file.
		string destinatioPath = Application.persistentDataPath + "/playerInfo" + brojka.ToString() +".dat";

		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create (destinatioPath);

		PlayerPrefsData plData = new PlayerPrefsData ();
		int index = 0;
		// The scan reads LISTA0, LISTA1, … and stops at the first missing index. An entry without
		// "###" or with a non-numeric type part throws in the indexing or in int.Parse.
		while(PlayerPrefs.HasKey("LISTA"+index.ToString()))
		{

            string tekst = UnityEngine.PlayerPrefs.GetString("LISTA" + index.ToString());
            string[] razdvajanje = tekst.Split(new string[] { "###" }, System.StringSplitOptions.None);

			PrefsPodatak podatak = new PrefsPodatak();
			podatak.tip = int.Parse(razdvajanje [1]);
			podatak.key = razdvajanje [0];


            // The index is advanced before the skip check, so skipped keys do not stall the loop.
            index++;

            if (!DaLiDaSkipujeKljuc(podatak.key))
            {

                // Type codes other than 1, 2 and 3 are dropped.
                if (podatak.tip == 1)
                {
                    plData.kljuceviFloat.Add(podatak.key);
                    plData.vrednostiFloat.Add(PlayerPrefs.GetFloat(podatak.key));
                }
                else if (podatak.tip == 2)
                {
                    plData.kljuceviInt.Add(podatak.key);
                    plData.vrednostiInt.Add(PlayerPrefs.GetInt(podatak.key));
                }
                else if (podatak.tip == 3)
                {
                    plData.kljuceviString.Add(podatak.key);
                    plData.vrednostiString.Add(PlayerPrefs.GetString(podatak.key));
                }
            }
		}

        // The loaders loop up to these counts, so they must equal the list lengths.
        plData.brojStringova = plData.kljuceviString.Count;
        plData.brojIntova = plData.kljuceviInt.Count;
        plData.brojFloatova = plData.kljuceviFloat.Count;
        plData.DeviceID = SystemInfo.deviceModel; plData.vremeFajla = VratiFormatiranoVreme();
        // The coin value is read as a long and stored as an int.
        plData.lvl_igraca = PlayerPrefs.GetInt("progress"); plData.brojKoina = (int)PlayerPrefsX.GetLong("coins");
        plData.brojHintova = PlayerPrefs.GetInt("hintsLeft"); plData.brojSkipova = PlayerPrefs.GetInt("skipsLeft");
        
		bf.Serialize (file,plData);
		file.Close ();


	}


    void SnimiStringUFajl(string arg)
    {
        // The text is written only when MyFile.txt does not exist yet, and an existing file is
        // left unchanged.
        fileName = Application.persistentDataPath + "/MyFile.txt";

            if (File.Exists(fileName))
            {
                return;
            }

            var sr = File.CreateText(fileName);
            sr.WriteLine(arg);
            sr.Close();
        
    }



    string fileName = "";

    public void LoadGame(int brojka)
    {
        // Scene 2 is loaded first. The coroutine is then started by name, so the string must match
        // the method name.
        SceneManager.LoadScene(2);
        StartCoroutine("SacekajIUcitaj",brojka);

    }


	IEnumerator SacekajIUcitaj(int brojka)
	{
        // Waits 0.2 seconds of scaled time before touching the preferences.
        yield return new WaitForSeconds(0.2f);

        // If the slot file is missing, nothing is restored, but the coroutine still waits, sets
        // the flag and loads scene 1.
        if (File.Exists(Application.persistentDataPath + "/playerInfo" + brojka.ToString()+".dat"))
        {
            PlayerPrefs.DeleteAll();

            string destinatioPath = Application.persistentDataPath + "/playerInfo" + brojka.ToString() + ".dat";

            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/playerInfo"+brojka.ToString() +".dat", FileMode.Open);

            loadovani_podaci = new PlayerPrefsData();
            loadovani_podaci = (PlayerPrefsData)bf.Deserialize(file);
            file.Close();

            // Keys and values at the same index belong together, because SaveGame and
            // GetPlayerData add them in pairs.
            for (int i = 0; i < loadovani_podaci.brojFloatova; i++)
            {
                PlayerPrefs.DeleteKey(loadovani_podaci.kljuceviFloat[i]);

                PlayerPrefs.SetFloat(loadovani_podaci.kljuceviFloat[i], loadovani_podaci.vrednostiFloat[i]);
            }


            for (int i = 0; i < loadovani_podaci.brojIntova; i++)
            {
                PlayerPrefs.DeleteKey(loadovani_podaci.kljuceviInt[i]);

                PlayerPrefs.SetInt(loadovani_podaci.kljuceviInt[i], loadovani_podaci.vrednostiInt[i]);
            }
            for (int i = 0; i < loadovani_podaci.brojStringova; i++)
            {
                PlayerPrefs.DeleteKey(loadovani_podaci.kljuceviString[i]);

                PlayerPrefs.SetString(loadovani_podaci.kljuceviString[i], loadovani_podaci.vrednostiString[i]);
            }

            
        }






        yield return new WaitForSeconds(0.2f);

        // The flag is set after the restore, so the clearing above does not remove it.
        if (!CoinHelper.showOldInapps)
        {
            PlayerPrefs.SetString("Version_2_11", "aaa");
        }


       


        // Scene 1 is loaded once restoring is done.
        SceneManager.LoadScene(1);


    }


	/// <summary>
	/// This container is serialized with BinaryFormatter, so its field names and types form the
	/// format of the slot files and byte arrays. Renaming or retyping a field stops existing data
	/// from being read.
	/// </summary>
	[System.Serializable]
	private class PlayerPrefsData
	{
        public string DeviceID;
        public string vremeFajla;

        public int lvl_igraca;
        public int brojKoina;
        public int brojHintova;
        public int brojSkipova;

        /// <summary>
        /// Element counts for the three pairs of lists below, read by the loaders as loop bounds.
        /// </summary>
        public int brojStringova;
		public int brojIntova;
		public int brojFloatova;
	

		public List<string> kljuceviString = new List<string>();
		public List<string> vrednostiString = new List<string>();


		public List<string> kljuceviInt = new List<string>();
		public List<int> vrednostiInt = new List<int>();


		public List<string> kljuceviFloat = new List<string>();
		public List<float> vrednostiFloat = new List<float>();

	}



    // groplay methods


    public void SetPlayerData(byte[] array)
    {

        // Only deserializes the bytes into loadovani_podaci and applies nothing.
        // SacekajIUcitajSaGooglePlay applies them.
        BinaryFormatter bf = new BinaryFormatter();


        var memoryStream = new MemoryStream();
        memoryStream.Write(array, 0, array.Length);
        // Write leaves the position at the end of the stream, so it is rewound to 0 before
        // Deserialize reads it.
        memoryStream.Seek(0, SeekOrigin.Begin);

        loadovani_podaci = new PlayerPrefsData();
        loadovani_podaci = (PlayerPrefsData)bf.Deserialize(memoryStream);


    }


    /// <summary>
    /// Applies loadovani_podaci after 0.2 seconds: it clears the preferences, writes all three
    /// value types and sets the flag. It loads no scene, and loadovani_podaci must have been filled
    /// by SetPlayerData before this runs.
    /// </summary>
    IEnumerator SacekajIUcitajSaGooglePlay()
    {

        yield return new WaitForSeconds(0.2f);

        PlayerPrefs.DeleteAll();


        for (int i = 0; i < loadovani_podaci.brojFloatova; i++)
        {
            PlayerPrefs.SetFloat(loadovani_podaci.kljuceviFloat[i], loadovani_podaci.vrednostiFloat[i]);
        }


        for (int i = 0; i < loadovani_podaci.brojIntova; i++)
        {
            PlayerPrefs.SetInt(loadovani_podaci.kljuceviInt[i], loadovani_podaci.vrednostiInt[i]);
        }
        for (int i = 0; i < loadovani_podaci.brojStringova; i++)
        {
            PlayerPrefs.SetString(loadovani_podaci.kljuceviString[i], loadovani_podaci.vrednostiString[i]);
        }

        if (!CoinHelper.showOldInapps)
        {
            PlayerPrefs.SetString("Version_2_11", "aaa");
            
        }


        yield return new WaitForSeconds(0.2f);


    }

    public byte[] GetPlayerData()
    {
        
        // Gathers the same data as SaveGame but into a MemoryStream. The returned bytes are in the
        // form that SetPlayerData reads.
        PlayerPrefs.SacuvajCeluListu();


        BinaryFormatter bf = new BinaryFormatter();
        var memoryStream = new MemoryStream();
       

        PlayerPrefsData plData = new PlayerPrefsData();
        int index = 0;
        while (UnityEngine.PlayerPrefs.HasKey("LISTA" + index.ToString()))
        {

            string tekst = UnityEngine.PlayerPrefs.GetString("LISTA" + index.ToString());
            string[] razdvajanje = tekst.Split(new string[] { "###" }, System.StringSplitOptions.None);

            PrefsPodatak podatak = new PrefsPodatak();
            podatak.tip = int.Parse(razdvajanje[1]);
            podatak.key = razdvajanje[0];


            index++;

            if (!DaLiDaSkipujeKljuc(podatak.key))
            {

                if (podatak.tip == 1)
                {
                    plData.kljuceviFloat.Add(podatak.key);
                    plData.vrednostiFloat.Add(UnityEngine.PlayerPrefs.GetFloat(podatak.key));
                }
                else if (podatak.tip == 2)
                {
                    plData.kljuceviInt.Add(podatak.key);
                    plData.vrednostiInt.Add(UnityEngine.PlayerPrefs.GetInt(podatak.key));
                }
                else if (podatak.tip == 3)
                {
                    plData.kljuceviString.Add(podatak.key);
                    plData.vrednostiString.Add(UnityEngine.PlayerPrefs.GetString(podatak.key));
                }
            }


            


        }

        plData.brojStringova = plData.kljuceviString.Count;
        plData.brojIntova = plData.kljuceviInt.Count;
        plData.brojFloatova = plData.kljuceviFloat.Count;
        plData.DeviceID = SystemInfo.deviceModel; plData.vremeFajla = VratiFormatiranoVreme();
        plData.lvl_igraca = PlayerPrefs.GetInt("progress"); plData.brojKoina = (int)PlayerPrefsX.GetLong("coins");
        plData.brojHintova = PlayerPrefs.GetInt("hintsLeft"); plData.brojSkipova = PlayerPrefs.GetInt("skipsLeft");

        bf.Serialize(memoryStream, plData);
        

        // ToArray copies the written bytes whatever the stream's position is.
        return memoryStream.ToArray();



    }



    public void CallBackSnimljenFajlOsvezi(string arg)
    {

        // The argument is ignored. The slot screen is rebuilt from the files.
        PodesiLoadSaveEkranNaPocetku(brojZaUcitavanjeVremenaFajla);
    }


    public void PodesiLoadSaveEkranNaPocetku(int arg)
    {


        Debug.Log("test0");

        // Slots 1 to 10 are checked. For example, if only playerInfo2.dat and playerInfo5.dat
        // exist, the stored count is 2, summaries are written for slot 2 and then slot 5, and the
        // static slot number ends at 5. The arg parameter is not used.
        int brojacGotovihFajlova = 0;


        List<string> filesToProcess = new List<string>();



        Debug.Log("test1");

        for (int i = 1; i <= 10; i++)
        {

            if (File.Exists(Application.persistentDataPath + "/playerInfo" + i.ToString() + ".dat"))
            {
                filesToProcess.Add(i.ToString());
                brojacGotovihFajlova++;
            }



        }

        Debug.Log("test2 " + brojacGotovihFajlova);

        PlayerPrefs.SetInt("brojSacuvanihProgresa", brojacGotovihFajlova);


        for (int vastavljatorCikle = 0; vastavljatorCikle < filesToProcess.Count; vastavljatorCikle++)
        {
            string destinatioPath = Application.persistentDataPath + "/playerInfo" + filesToProcess[vastavljatorCikle].ToString() + ".dat";

            // This has to be set before the summary call, because Zapamti_U_Player_PrefsNaPocetku
            // reads the static slot number.
            brojZaUcitavanjeVremenaFajla = int.Parse(filesToProcess[vastavljatorCikle]);
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/playerInfo" + filesToProcess[vastavljatorCikle] + ".dat", FileMode.Open);
            loadovani_podaci = (PlayerPrefsData)bf.Deserialize(file);
            file.Close();

            Zapamti_U_Player_PrefsNaPocetku();

        }
       

        Debug.Log("test4");


        // Called after all summaries are written, so the slots are set up from complete data.
        LoadingScreenHelper.instance.SetujSlotoveZaSaveLoad();



        Debug.Log("test5");

    }


    public void Zapamti_U_Player_PrefsNaPocetku()
    {
        // Writes six strings keyed by prefix plus slot number, such as "VremeCuvanja5", with
        // numbers stored as text. The prefixes match those skipped by DaLiDaSkipujeKljuc.
        PlayerPrefs.SetString("imeUredjaja" + brojZaUcitavanjeVremenaFajla.ToString(), loadovani_podaci.DeviceID);
        PlayerPrefs.SetString("VremeCuvanja" + brojZaUcitavanjeVremenaFajla.ToString(), loadovani_podaci.vremeFajla);
        PlayerPrefs.SetString("TrenutniLevelZaLoadSave" + brojZaUcitavanjeVremenaFajla.ToString(), loadovani_podaci.lvl_igraca.ToString());
        PlayerPrefs.SetString("brojKoinaZaLoadSave" + brojZaUcitavanjeVremenaFajla.ToString(), (loadovani_podaci.brojKoina).ToString());
        PlayerPrefs.SetString("brojHintovaZaLoadSave" + brojZaUcitavanjeVremenaFajla.ToString(), (loadovani_podaci.brojHintova).ToString());
        PlayerPrefs.SetString("brojSkipovaZaLoadSave" + brojZaUcitavanjeVremenaFajla.ToString(), (loadovani_podaci.brojSkipova).ToString());
    }
}
