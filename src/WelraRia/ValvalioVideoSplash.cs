/*
 * Plays a splash video while the next scene loads in the background, and can hold the player on a
 * policy window until they agree. Awake gets references and starts the video, and Start launches
 * the PlayVideo coroutine and reads the stored agreement. The coroutine starts an async load of
 * nextSceneName with activation held back. Once the video reaches its last frame, it lets the
 * scene activate and may show a loading spinner. In the scene named showPolicySceneName it fades
 * in the policy window until ButtonAgreeClick stores the agreement and destroys the object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using System.Collections;

namespace WelraRia
{
    [RequireComponent(typeof(VideoPlayer))]
    public class ValvalioVideoSplash : MonoBehaviour
    {
        #region Fields

        private const string M_AGREE_KEY = "policy_agreed";

        private VideoPlayer m_videoPlayer;
        private AsyncOperation m_loadScene;
        private CanvasGroup policyCanvasGroup;

        private WaitForFixedUpdate fixedUpdateYield;
        private WaitForSeconds spinUpdateYield;

        [HideInInspector]
        public string nextSceneName = "";
        [HideInInspector]
        public string showPolicySceneName = "";

        private bool agreeFlag;

        [SerializeField]
        private bool forceAgree = false;
        [SerializeField]
        private bool isShowLoadingWindow = false;

        [SerializeField]
        private GameObject videoTexture;
        [SerializeField]
        private GameObject policyWindow;
        [SerializeField]
        private Button buttonAgree;

        [SerializeField]
        private GameObject loadingWindow;
        [SerializeField]
        private Image spinningHandle;

        [SerializeField]
        private Text textHealthTips;

        private float alphaLerp = 0;

        #endregion

        #region UnityMethods

        void Awake()
        {
            fixedUpdateYield = new WaitForFixedUpdate();
            spinUpdateYield = new WaitForSeconds(0.1f);

            policyCanvasGroup = policyWindow.GetComponent<CanvasGroup>();

            m_videoPlayer = GetComponent<VideoPlayer>();
            m_videoPlayer.frame = -1;

            // Health tips stay visible only when the system language is Simplified Chinese, and
            // they are hidden again when the video ends.
            if (Application.systemLanguage != SystemLanguage.ChineseSimplified)
            {
                textHealthTips.gameObject.SetActive(false);
            }

            buttonAgree.onClick.AddListener(ButtonAgreeClick);

            m_videoPlayer.Play();
        }

        void Start()
        {
            StartCoroutine(PlayVideo());

            agreeFlag = PlayerPrefs.GetInt(M_AGREE_KEY, 0) == 1 || forceAgree;

            // Without agreement the splash object survives the scene change, so the coroutine can
            // go on to show the policy window in the loaded scene. Otherwise it is unloaded along
            // with the splash scene.
            if (!agreeFlag)
            {
                DontDestroyOnLoad(gameObject);
            }
        }

        #endregion

        #region Private&PublicMethods

        private IEnumerator PlayVideo()
        {
            // 비디오 시작한 다음 한프레임
            yield return null;

            var framesCount = (long)m_videoPlayer.clip.frameCount;
            Debug.Log(framesCount);

            yield return new WaitForSeconds(1f);

            // 지정한 Scene 로드
            // 비동기 로딩 : 로딩할때까지 화면 정지 현상이 없어지는게 목적
            m_loadScene = SceneManager.LoadSceneAsync(nextSceneName);

            // 비디오 재생이 끝나도 Scene 전환이 되지 않게 설정
            m_loadScene.allowSceneActivation = false;

            // 비디오 재생이 끝날 때까지 반복
            while (m_videoPlayer.frame <= framesCount)
            {
                // Scene 로딩이 끝나고 비디오 재생이 끝났으면
                if (SceneManager.GetActiveScene().name == showPolicySceneName)
                {
                    if (loadingWindow.activeSelf)
                        loadingWindow.SetActive(false);

                    if (agreeFlag)
                    {
                        yield break;
                    }
                    else
                    {
                        ShowPolicyWindow();
                        // Waiting for a fixed update matches each fade step to the
                        // Time.fixedDeltaTime that ShowPolicyWindow adds.
                        yield return fixedUpdateYield;
                    }
                }
                else if (m_videoPlayer.frame >= framesCount - 1)
                {
                    // Unity keeps an async load at 0.9 progress while activation is held, so the
                    // scene switches only once loading has finished and the video is on its last
                    // frame.
                    if (m_loadScene.progress >= 0.9f)
                        m_loadScene.allowSceneActivation = true;

                    textHealthTips.gameObject.SetActive(false);

                    ShowLoadingScreen();

                    yield return new WaitForSeconds(.05f);
                }

                yield return null;
            }
        }

        private void ShowLoadingScreen()
        {
            if (!isShowLoadingWindow)
                return;

            if (!loadingWindow.activeSelf)
                loadingWindow.SetActive(true);

            // Turns the spinner 30 degrees clockwise on each call, which the coroutine makes about
            // every 0.05 s plus a frame.
            spinningHandle.transform.Rotate(0f, 0f, -30f);
        }

        private void ShowPolicyWindow()
        {
            if (!policyWindow.activeSelf)
            {
                policyCanvasGroup.alpha = 0;
                policyWindow.SetActive(true);
            }

            if (alphaLerp >= 1f)
                return;

            // Alpha rises by 4 × fixedDeltaTime per call; at 0.02 that is 0.08, so the fade
            // finishes after about 13 calls.
            alphaLerp = alphaLerp + 4f * Time.fixedDeltaTime;
            policyCanvasGroup.alpha = Mathf.Lerp(0f, 1f, alphaLerp);
        }

        public void ButtonAgreeClick()
        {
            agreeFlag = true;
            // Storing 1 makes Start treat later launches as agreed, so the window is skipped.
            // Destroying the object also stops the coroutine.
            PlayerPrefs.SetInt(M_AGREE_KEY, 1);
            gameObject.SetActive(false);
            Destroy(gameObject);
        }

        #endregion
    }
}
