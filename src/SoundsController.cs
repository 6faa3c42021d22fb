/*
 * Holds the game's sounds as an inspector array and plays or stops them by enum ID, and drives
 * volume through exposed AudioMixer parameters. A static reference set in the constructor lets
 * other code reach it as SoundsController.soundsController. Awake keeps the object across scene
 * loads and maps each SOUND_IDS value to its array index. The stored "sound" preference mutes or
 * unmutes the soundfx and fizickoReverb parameters. EnableSound drives soundFXVolume, and the
 * master methods drive the master parameter.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;
using System.Collections.Generic;

public class SoundsController : MonoBehaviour
{
    public static bool isSoundEnabled = true;
    private bool soundEnable;

    public static SoundsController soundsController;
    public SoundClass[] GameSounds;
    /// <summary>
    /// Built in Awake; PlaySound and StopSound look up indices through it, so they work whatever
    /// order GameSounds is in.
    /// </summary>
    private Dictionary<SOUND_IDS, int> enumSoundIndexInArrayDictionary = new Dictionary<SOUND_IDS, int>();
    public AudioMixer mixer;

    /// <summary>
    /// Stops UnmuteAll from scheduling another delay call until delay clears it 3 seconds later.
    /// </summary>
    private bool once = false;

    public SoundsController()
    {
        // Assigns on construction, so the static reference holds the most recently constructed
        // instance; EnableSound depends on it being set.
        soundsController = this;
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        for (int i = 0; i < GameSounds.Length; i++)
        {
            // Dictionary.Add throws ArgumentException if two GameSounds entries share a SoundID.
            enumSoundIndexInArrayDictionary.Add(GameSounds[i].SoundID, i);
        }
    }

    public void CheckMusicStart()
    {
        // Defaults to enabled when the preference was never stored.
        soundEnable = PlayerPrefsX.GetBool("sound", true);

        if (soundEnable == true)
        {
            Unmute();
        }
        else
        {
            Mute();
        }
    }

    public void CheckSound()
    {
        // Reads the same preference and applies it exactly as CheckMusicStart does.
        soundEnable = PlayerPrefsX.GetBool("sound", true);

        if (soundEnable == true)
        {
            Unmute();
        }
        else
        {
            Mute();
        }
    }

    public void Mute()
    {
        // -80 dB is the AudioMixer attenuation floor, effectively silent; 0 dB leaves the group at
        // its mixer level.
        mixer.SetFloat("soundfx", -80);
        mixer.SetFloat("fizickoReverb", -80);
    }

    public void Unmute()
    {
        mixer.SetFloat("soundfx", 0);
        mixer.SetFloat("fizickoReverb", 0);
    }

    void Start()
    {
        // Sets soundFXVolume from the static flag, then the listener-pause exemptions, then
        // applies the stored mute preference.
        EnableSound(isSoundEnabled);
        IgnoreSounds();
        CheckSound();
        MuteAll();
    }

    public void IgnoreSounds()
    {
        // Indexes GameSounds by the raw enum value rather than through the dictionary, so these
        // four sounds must sit at the array positions matching their enum values.
        // ignoreListenerPause lets them play while AudioListener.pause is set.
        GameSounds[(int)SOUND_IDS.MAIN_BUTTON_CLICK].Clip.ignoreListenerPause = true;
        GameSounds[(int)SOUND_IDS.SHOP_BUY].Clip.ignoreListenerPause = true;
        GameSounds[(int)SOUND_IDS.REWARD].Clip.ignoreListenerPause = true;
        GameSounds[(int)SOUND_IDS.LOCKED_ITEM].Clip.ignoreListenerPause = true;
    }
    public void SetVolume(bool enable)
    {
        if (enable == true)
        {
            mixer.SetFloat("soundFXVolume", 0);
        }
        else
        {
            mixer.SetFloat("soundFXVolume", -80);
        }
    }

    public static void EnableSound(bool enableSound)
    {
        isSoundEnabled = enableSound;
        // Goes through the static reference, so it throws NullReferenceException if no
        // SoundsController has been constructed yet.
        soundsController.SetVolume(enableSound);
    }

    public void PlaySoundID(int ID)
    {
        // Raw array index, not an enum lookup; an out-of-range ID throws IndexOutOfRangeException.
        GameSounds[ID].PlaySound();
    }

    /// <summary>
    /// A sound flagged StopsAllSounds stops every non-Unstoppable sound before it plays. An ID
    /// missing from GameSounds throws KeyNotFoundException.
    /// </summary>
    public void PlaySound(SOUND_IDS soundID)
    {
        SoundClass sound = GameSounds[enumSoundIndexInArrayDictionary[soundID]];
        if (sound.StopsAllSounds)
        {
            StopAllSounds();
        }

        sound.PlaySound();
    }

    public void StopSound(SOUND_IDS soundID)
    {
        GameSounds[enumSoundIndexInArrayDictionary[soundID]].StopSound();
    }

    public void StopAllSounds()
    {
        // Sounds flagged Unstoppable keep playing; StopAllSoundsIgnore below stops them too.
        foreach (SoundClass sc in GameSounds)
        {
            if (!sc.Unstoppable)
            {
                sc.StopSound();
            }
        }
    }

    public void StopAllSoundsIgnore()
    {
        foreach (SoundClass sc in GameSounds)
        {      
            sc.StopSound();       
        }
    }

    public void MuteAll()
    {
    }

    public void MuteMaster()
    {
        mixer.SetFloat("master", -80);       
    }

    public void UnmuteMaster()
    {
        mixer.SetFloat("master", 0);
    }

    public void UnmuteAll()
    {

        // If any room's music loop is playing and no delay is pending, schedules delay in 3
        // seconds; master is restored to 0 dB either way.
        for (int i = 0; i < MusicController._instance.room.Length; i++)
        {
            if(MusicController._instance.room[i].musicLoop.isPlaying && once == false)
            {
                once = true;
                Invoke("delay", 3f);
            }
        }

        mixer.SetFloat("master", 0);
    }

    /// <summary>
    /// Raises master by 1 dB per frame until it reaches 0, so starting from -80 dB takes 80 frames.
    /// </summary>
    IEnumerator MasterFadeIn()
    {
        float volume;
        mixer.GetFloat("master", out volume);
        while (volume < 0)
        {
            volume = volume + 1;
            mixer.SetFloat("master", volume);
            yield return null;
        }
    }

    /// <summary>
    /// Invoked by name from UnmuteAll, so renaming it breaks that scheduled call.
    /// </summary>
    void delay()
    {
        once = false;
    }

    /// <summary>
    /// Serializable so each entry can be filled in the inspector; a null Clip makes PlaySound and
    /// StopSound do nothing.
    /// </summary>
    [System.Serializable]
    public class SoundClass
    {
        public AudioSource Clip;
        public SOUND_IDS SoundID;
        /// <summary>
        /// Checked by SoundsController.PlaySound, not by this class's own PlaySound, so PlaySoundID
        /// never stops other sounds.
        /// </summary>
        public bool StopsAllSounds;
        public bool Unstoppable;

        public void PlaySound()
        {
            if (Clip != null)
                Clip.Play();
        }

        public void StopSound()
        {
            if (Clip != null)
            {
                Clip.Stop();
            }
        }
    }

    /// <summary>
    /// Each value's position doubles as an array index in IgnoreSounds, so inserting or reordering
    /// values shifts those lookups; the dictionary-based calls are unaffected.
    /// </summary>
    public enum SOUND_IDS
    {
        ACHIEVEMENT,
        DIGITAL_KEYPAD_BUTTON,
        DIGITAL_KEYPAD_WRONG_CODE,
        DOOR_OPENED_1,
        DOOR_OPENED_2,
        SILHOUETTE,
        SILHOUETTE_STEPS,
        STEAMPUNK_KEYPAD_BUTTON,
        STEAMPUNK_KEYPAD_WRONG_CODE,
        MAIN_BUTTON_CLICK,
        NEWTON_CRADLE,
        COMBINE_ITEMS,
        SHOP_BUY,
        HINT_EFFECT,
        HINT_ITEM,
        REWARD,
        SPIN_SOUND,
        LOCKED_ITEM,
        BASTA_BACKGROUND,
        HEMIJA_WATER_DROP,
        HEMIJA_POTION_BOILING,
        INFORMATIKA_MOUSE_CLICK,
        GYM_ROPE,
        GYM_RINGS,
        BOTTLE_BREAK,
        UNLOCK_DOOR,
        BIRD,
        FISH,
        FROG,
        RAT,
        SCORPION,
        SNAIL,
        SNAKE,
        NA_H2O_SPARKLING,
        FITILJ_DINAMITA,
        EXPLOSION,
        BROKEN_DISHES,
        PICKUP_ITEM_GLASS,
        GORIONIK,
        LIQUIDS,
        GAS,
        PAPER,
        ERROR,
        DOTS_CONNECTED,
        INSERT_CD,
        LIGHTS_OFF,
        LIGHTS_ON,
        ROLL_UP_CANVAS,
        WIRE_CUT,
        BOOK_OPENED,
        PIECE_HOLD,
        PIECE_RELEASE,
        KOS_LOPTA_POCETAK,
        LOPTA,
        LOPTA_GRESKA,
        LOPTA_KUTIJA,
        MREZICA,
        OBRUC,
        ODSKAKANJE_LOPTE,
        OKRETANJE_RAGBI_LOPTE,
        PLOCICE_GRESKA_RESTART,
        PROGRES_BAR,
        TABLA_KOSARKA,
        FLASHING_LIGHT,
        TEXT_BUBBLE,
        KLOCNA,
        KOLICA,
        KOLICA_UDARAC,
        LAMPA_1,
        LAMPA_2,
        PAD_KNJIGA_NA_POD,
        POZICIONIRANJE_KNJIGE,
        COLOR_PICK,
        GRAPHITE_PEN,
        POURING_COLORS,
        SAFE_OPENING,
        WASHING_BOTTLE,
        ART_CLOCK,
        WOODEN_BOX,
        MARBLE_IN_THE_HOLE,
        BROOMING,
        BURNED_CIRCUIT_BREAKER,
        DUSTPAN,
        ELECTRICAL_HUM,
        FLIES_1,
        FLIES_2,
        FLIES_3,
        FLYSWATTER,
        NEW_CIRCUIT_BREAKER,
        OPENED_TIN,
        PHASOMETER,
        PLATE_ON_THE_SCALE,
        POT_LID_OPENED,
        RAT_SQUEAK,
        RAT_WITH_CHEESE,
        MELODY_ENDING,
        COBRA,
        CROW,
        DOG_FOOD,
        DOOR_BELL,
        DOVE,
        HAPPY_DOG,
        LADDERS,
        LAWNMOWER_NO_FUEL,
        LAWNMOWER_RUNNING,
        MATCHES,
        OWL,
        PARROT,
        PETROLEUM_INTO_LANTERN,
        PREKLOPLJENE_RASLJE,
        PUTTING_INTO_THE_BOX,
        SHOVEL_DIGGING,
        SHAKING_TREE,
        SPIDER,
        SQUIRREL,
        WOODPECKER_2X,
        WOODPECKER_3X,
        WOODPECKER_4X,
        WOODPECKER_5X,
        GARDEN_BIRDS,
        DRUM_BIG,
        DRUM_SMALL,
        DRUM_SPLASH,
        GRAMOPHONE,
        VINYL,
        PICKUP_H20_BOTTLE,
        ACID_BATH,
        ACID_DROP,
        DRAW_LOSE,
        MOVING_WATERCOOLER,
        MOVING_BALL_COMPAS,
        CHALK_ON_BOARD,
        HISTORY_FAN,
        MUSIC_ART_METRONOME,
        COUNT_DOWN,
        ALL_PIECES_TURNING,
        FALLING_INTO_THE_GRASS,
        FALLING_KEY,
        DOOR_OPEN_FIZICKO,
        BRISANJE_OGLEDALA,
        BRISANJE_VODE,
        CEKIC,
        EKG,
        EKG_MONITOR_KRETANJE,
        HVATANJE_OSE_MREZICOM,
        LEPAK,
        LEPLJENJE_KABLOVA_TRAKOM,
        LOPTICA_IZ_LAVABOA,
        ODSRAFLJIVANJE_SRAFOVA,
        ODVALJIVANJE_KUTIJE_PAJSEROM,
        OKRETANJE_DUGMICA,
        OPEKOTINA,
        OTPUSIVANJE_LAVABOA,
        OTVARANJE_KANTE,
        OTVARANJE_KUTIJE_KLJESTIMA,
        OTVARANJE_METALNE_KUTIJE,
        OTVARANJE_RAZVODNE_KUTIJE,
        OTVARANJE_VRATANCA_U_STOLU,
        PADANJE_PAJSERA_NA_POD,
        PADANJE_SLIKE,
        PARA,
        PLIN,
        PRSKALICA,
        SEF_POGODAK,
        SKIDANJE_DASKE_PAJSEROM,
        STAVLJANJE_CEVI_NA_USISIVAC,
        STAVLJANJE_LEDA_NA_RESO,
        UBRUS,
        UDARANJE_OSINJAKA_DASKOM,
        UPALJAC,
        USISIVAC,
        ZALIVANJE,
        ZAVESA,
        ZAVRTANJE_CEVI,
        ZAVRTANJE_FRANCUSKIM_KLJUCEM,
        PARA_TIHO,
        ISPALJIVANJE_STRELE,
        PADANJE_DISKA,
        SECENJE_ZBUNA,
        SIPANJE_U_OTPAD,
        TRZALICOM_PO_GITARI,
        KOMPRESOR,
        POKRETANJE_AUTOBUSA,
        PUMPANJE_GUME,
        SIPANJE_C_I_CO,
        KOTRLJANJE_GUME,
        PADANJE_DISKA_DVA
    }

}
