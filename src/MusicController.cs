/*
 * Plays one looping music track per game room and mutes or unmutes music through an AudioMixer.
 * Each RoomLevel entry pairs a Room value with an AudioSource and its base volume. Awake registers
 * the component in one of two static slots and applies those base volumes. Start makes every child
 * source ignore listener pause, then applies the saved "music" preference. PlayMusicForCurrentRoom
 * starts the matching loop and stops all the others, while the fade coroutines change one loop's
 * volume over unscaled time. Mute state lives only in the mixer's exposed "music" and "snakeSound"
 * parameters and is driven by the PlayerPrefsX "music" flag, which defaults to true.
 */
using System.Collections;
using System.Collections.Generic;
using Malee;
using UnityEngine;
using UnityEngine.Audio;


    public class MusicController : MonoBehaviour
    {
        /// <summary>
        /// Inspector entry linking a room to its loop; musicLoopVolume is the level applied in
        /// Awake and restored whenever the loop plays without a fade.
        /// </summary>
        [System.Serializable]
        public class RoomLevel
        {
            public string name;
            public Room room;
            public AudioSource musicLoop;

            [UnityEngine.Range(0, 1)]
            public float musicLoopVolume;

        }

        /// <summary>
        /// Concrete subclass so the Malee reorderable list can serialize a list of RoomLevel
        /// entries.
        /// </summary>
        [System.Serializable]
        public class RoomLevelFinal : ReorderableArray<RoomLevel> { }

        /// <summary>
        /// Compared against each entry's room field by PlayMusicForCurrentRoom and
        /// PlayMusicFadeOut; the trailing comments mark ordinal values.
        /// </summary>
        public enum Room
        {
            Informatika, //0
            Geografija,
            Basta,
            Biblioteka,
            Biologija, //4
            Matematika,
            Fizicko,
            Likovno,
            Muzicko,
            Hemija, //9
            Kantina,
            Istorija,
            Ambulanta,
            BotanickaBasta,
            Podrum,
            Garaza,
            Universal
        }


        /// <summary>
        /// Set in Awake when mainOne is true; a later main instance overwrites an earlier one.
        /// </summary>
        public static MusicController _instance { get; set; }
        /// <summary>
        /// Set in Awake for instances with mainOne false, so a second controller is reachable
        /// alongside the main one.
        /// </summary>
        public static MusicController _instanceTwo { get; set; }


        public bool mainOne;

        public AudioMixer mixer;

        /// <summary>
        /// Cached copy of the saved preference; every method that uses it re-reads it from
        /// PlayerPrefsX first.
        /// </summary>
        bool musicEnable;

        [Reorderable]
        public RoomLevelFinal room;

        private void Awake()
        {
            // The first entry's AudioSource is always taken from the first child, replacing the
            // inspector value; Awake throws if the object has no child.
            room[0].musicLoop = transform.GetChild(0).GetComponent<AudioSource>();
            Debug.Log(room[0].name);
            if (!mainOne)
            {

                if (_instanceTwo != this)
                    _instanceTwo = this;

            }
            else
            {
                _instance = this;
            }

            // Runs after the reassignment above so entry 0 gets its volume on the child source;
            // every entry needs a musicLoop or this throws.
            SetMusicVolumeOnStart();
        }

        /// <summary>
        /// A stored true, which is also the default when nothing is stored, unmutes; a stored false
        /// mutes.
        /// </summary>
        public void CheckMusicStart()
        {
            musicEnable = PlayerPrefsX.GetBool("music", true);
            if (musicEnable == true)
                Unmute();
            else
                Mute();
        }

        /// <summary>
        /// Acts on the flag in the opposite sense to CheckMusicStart: a stored false unmutes and a
        /// stored true mutes.
        /// </summary>
        public void CheckMusic()
        {
            musicEnable = PlayerPrefsX.GetBool("music", true);
            if (musicEnable == false)
                Unmute();
            else
                Mute();
        }

        /// <summary>
        /// Sets both exposed mixer parameters to -80 dB, silencing the music group and the snake
        /// sound group.
        /// </summary>
        public void Mute()
        {
            mixer.SetFloat("music", -80f);
            mixer.SetFloat("snakeSound", -80f);
        }

        public void Unmute()
        {
            // Leaves the music level untouched when the active hint object is "30(Clone)" or
            // "41(Clone)" and a specific nested child is showing. The GetChild chains must exist
            // on those objects or this throws.
            if(HintWithAssets.instance != null && HintWithAssets.instance.gameObject.name.Equals("30(Clone)") && HintWithAssets.instance.gameObject.transform.GetChild(1).GetChild(2).GetChild(0).GetChild(0).gameObject.activeSelf)
            {

            }
            else if(HintWithAssets.instance != null && HintWithAssets.instance.gameObject.name.Equals("41(Clone)") && HintWithAssets.instance.gameObject.transform.GetChild(2).GetChild(0).gameObject.activeSelf)
            {

            }
            else
            {
                mixer.SetFloat("music", -15f);
            }
            // The snake sound group returns to 0 dB in every branch, even when music stays as it
            // was.
            mixer.SetFloat("snakeSound", 0f);
        }

        /// <summary>
        /// Mutes only while the preference is on, so a player who turned music off sees no change;
        /// UnmuteMusic undoes it under the same condition.
        /// </summary>
        public void MuteMusic()
        {
            musicEnable = PlayerPrefsX.GetBool("music", true);
            if (musicEnable == true)
            {
                mixer.SetFloat("music", -80f);
                mixer.SetFloat("snakeSound", -80f);
            }
        }

        /// <summary>
        /// Restores -15 dB music and 0 dB snake sound, again only while the preference is on.
        /// </summary>
        public void UnmuteMusic()
        {
            musicEnable = PlayerPrefsX.GetBool("music", true);
            if (musicEnable == true)
            {
                mixer.SetFloat("music", -15f);
                mixer.SetFloat("snakeSound", 0f);
            }
        }

        void Start()
        {

            IgnoreListenerPause();
            CheckMusicStart();



        }
        /// <summary>
        /// Marks every child AudioSource so it keeps playing while AudioListener.pause is set; each
        /// child must carry an AudioSource.
        /// </summary>
        public void IgnoreListenerPause()
        {
            for (int i = 0, c = gameObject.transform.childCount; i < c; i++)
            {

                transform.GetChild(i).GetComponent<AudioSource>().ignoreListenerPause = true;

            }
        }

        /// <summary>
        /// Stops only loops that are currently playing; volumes and any running fade coroutines are
        /// left as they are.
        /// </summary>
        public void TurnOffAllMusic()
        {
            for(int i = 0; i < room.Length; i++)
            {
                if (room[i].musicLoop.isPlaying)
                {
                    room[i].musicLoop.Stop();
                }
            }
        }

        void SetMusicVolumeOnStart()
        {
            for (int i = 0; i < room.Length; i++)
            {
                room[i].musicLoop.volume = room[i].musicLoopVolume;
            }
        }

        /// <summary>
        /// Every entry whose room equals selectRoom plays and every other entry is stopped. Without
        /// fadeIn, the loop starts at its musicLoopVolume; with fadeIn, its volume is handed to
        /// FadeMusicIn.
        /// </summary>
        public void PlayMusicForCurrentRoom(Room selectRoom, bool fadeIn = false, float fadeInTime = 0f)
        {
            for(int i = 0; i < room.Length; i++)
            {
                if (room[i].room == selectRoom)
                {
                    Debug.Log(room[i].name);
                    if (fadeIn)
                    {
                        room[i].musicLoop.Play();
                        // Earlier fade coroutines keep running here; only PlayMusicFadeOut and
                        // FadeCurrentMusic stop them.
                        StartCoroutine(FadeMusicIn(i, fadeInTime));
                    }
                    else
                    {
                        room[i].musicLoop.volume = room[i].musicLoopVolume;
                        room[i].musicLoop.Play();
                        Debug.Log("Play music");
                    }
                    
                }
                else
                {
                    room[i].musicLoop.Stop();
                }
            }
        }

        /// <summary>
        /// Each match stops every coroutine on this component, including fade-ins on other loops,
        /// before fading its own loop. The source is not stopped, only brought to volume 0.
        /// </summary>
        public void PlayMusicFadeOut(Room selectRoom, float fadeOutTime)
        {
            for(int i = 0; i < room.Length; i++)
            {
                if(room[i].room == selectRoom)
                {
                    StopAllCoroutines();
                    StartCoroutine(FadeMusicOut(i, fadeOutTime));
                }
            }
        }

    /// <summary>
    /// Each playing loop fades over one second. Because every match calls StopAllCoroutines first,
    /// only the last playing entry in list order keeps its fade running.
    /// </summary>
    public void FadeCurrentMusic(float fadeOutTime)
    {
        for (int i = 0; i < room.Length; i++)
        {
            if (room[i].musicLoop.isPlaying)
            {
                StopAllCoroutines();
                StartCoroutine(FadeMusicOut(i, 1f));
            }
        }
    }

        #region FadeIn/FadeOut

        /// <summary>
        /// Raises the volume from 0.7 to 1 along a SmoothStep curve, whatever the entry's
        /// musicLoopVolume. Unscaled time keeps it moving while timeScale is 0: with fadeInTime 2,
        /// rate is 0.5 and t reaches 1 after about two real seconds. A fadeInTime of 0, the
        /// default, makes the rate infinite, so the first frame with a non-zero step sets full
        /// volume.
        /// </summary>
        IEnumerator FadeMusicIn(int selectRoom, float fadeInTime)
        {
            float startVolume = 0.7f;
            float endVolume = 1f;

            float rate = 1f / fadeInTime;
            float t = 0;

            while (t < 1)
            {
                t += Time.unscaledDeltaTime * rate;
                room[selectRoom].musicLoop.volume = Mathf.Lerp(startVolume, endVolume, Mathf.SmoothStep(0, 1, t));
                yield return null;
            }
        }

        /// <summary>
        /// Lowers the volume from musicLoopVolume to 0 the same way, then waits fadeOutTime more in
        /// scaled time before ending; the AudioSource keeps playing at volume 0.
        /// </summary>
        IEnumerator FadeMusicOut(int selectRoom, float fadeOutTime)
        {
            float startVolume = room[selectRoom].musicLoopVolume;
            float endVolume = 0f;

            float rate = 1f / fadeOutTime;
            float t = 0;

            while (t < 1)
            {
                t += Time.unscaledDeltaTime * rate;
                room[selectRoom].musicLoop.volume = Mathf.Lerp(startVolume, endVolume, Mathf.SmoothStep(0, 1, t));
                yield return null;
            }

            yield return new WaitForSeconds(fadeOutTime);
        }
        #endregion
    }
