/*
 * Drives a native ad panel. Taps are detected by raycasting from HudCamera on press and on
 * release, and a tap counts only when both hit the same object name. The close button closes the
 * panel, while the image, icon, title, social text or call-to-action report a click to
 * CommunicationController after 1.5 seconds. While the panel is enabled, BackButton.listenEscape
 * is off and Escape closes the panel once 0.8 seconds have passed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NativeInterstitialAdController : MonoBehaviour
{
    public static NativeInterstitialAdController nativeInterstitialAdController;
    public Image nativeAdImage;
    public Image nativeAdIcon;
    public static string tapToContinue;
    public Button xCloseButton;
    public Text nativeAdTitle;
    public Text nativeAdSocialContext;
    public Text nativeAdCallToActionTxt;
    public GameObject nativeAdCallToActionBtn;
    public GameObject adChoissesGameObject;
    public Camera HudCamera;
    public Button bgColiderBtn;
    string raycastHitObjectName = "";

    public GameObject GiftScreen;
    bool back;
    public RawImage nativeadimage2;
    public GameObject textBox;

    public NativeInterstitialAdController()
    {
        NativeInterstitialAdController.nativeInterstitialAdController = this;
    }

    Vector3 xCloseColliderSize;

    private void Start()
    {
        // Replaces any Inspector value with a lookup by name. OnEnable runs before Start on the
        // first enable, so that first check only sees an Inspector-assigned GiftScreen.
        GiftScreen = GameObject.Find("GiftScreen");
        nativeAdImage.preserveAspect = true;
        nativeAdIcon.preserveAspect = true;
        xCloseButton.onClick.AddListener(delegate
        {
            this.CloseNativeAd();
        });
        // Applies the size from SetCloseBtnCollider, which must run before Start; until it runs
        // the field is a zero vector, and calls made after Start no longer reach the collider.
        xCloseButton.GetComponent<BoxCollider>().size = xCloseColliderSize;

        bgColiderBtn.onClick.AddListener(delegate
        {
            this.DoNothing();
        });
    }

    public void SetCloseBtnCollider(float aspect)
    {
        // The collider edge shrinks linearly with aspect: aspect 1 gives about 717.55 and aspect 2
        // about 709.34.
        float y = -8.212994F * aspect + 725.767F;
        xCloseColliderSize = new Vector3(y, y, 1);
    }

    void OnEnable()
    {
        if (GiftScreen != null && GiftScreen.activeSelf)
        {
            // While the gift screen is showing, the panel adds itself to that screen's
            // activeDialogs and hides instead of appearing.
            GiftScreen.GetComponent<OnStart>().activeDialogs.Add(this.gameObject);
            this.gameObject.SetActive(false);
        }
        else
        {
            BackButton.listenEscape = false;
            back = false;
            // back is cleared first, so Escape only closes the panel after backBtn runs 0.8
            // seconds later.
            Invoke("backBtn", 0.8F);
        }
    }

    void OnDisable()
    {
        BackButton.listenEscape = true;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            raycastHitObjectName = RaycastFunct2DCamera(Input.mousePosition);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // A press and release that hit objects with different names produce no click.
            if (raycastHitObjectName == RaycastFunct2DCamera(Input.mousePosition))
            {
                ObjectClicked(raycastHitObjectName);
            }
        }
        if (Input.GetKeyUp(KeyCode.Escape) && back)
        {
            CloseNativeAd();
            back = false;
        }
    }

    void backBtn()
    {
        back = true;
    }

    void DoNothing()
    {
    }

    private string RaycastFunct2DCamera(Vector3 tach)
    {
        RaycastHit hit;
        // Casts at most 30 units from the touch point and returns an empty string when nothing is
        // hit.
        if (Physics.Raycast(this.HudCamera.ScreenPointToRay(tach + Vector3.forward * 4.71F), out hit, 30f) == true)
        {
            return hit.transform.name;
        }
        else
            return "";
    }

    private void ObjectClicked(string clickedObjectName)
    {        
        if (clickedObjectName == nativeAdImage.gameObject.name ||
            clickedObjectName == nativeAdIcon.gameObject.name ||
            clickedObjectName == nativeAdCallToActionBtn.gameObject.name ||
            clickedObjectName == nativeAdTitle.gameObject.name ||
            clickedObjectName == nativeAdSocialContext.gameObject.name)
        {
            // Restarting the delayed coroutine makes repeated taps within 1.5 seconds report a
            // single click.
            StopCoroutine("CallNativeAdClickedWithDelay");
            StartCoroutine("CallNativeAdClickedWithDelay");
        }
        else if (clickedObjectName == "close_button")
        {
            // Goes through the button's onClick so the close listener added in Start runs.
            xCloseButton.GetComponent<Button>().onClick.Invoke();          
        }
    }

    public void ActiveNativeAd(bool activate)
    {
        if (activate)
            Invoke("SetThisActive", 0.02f);
        else
        {
            this.gameObject.SetActive(false);
        }
        
    }

    public void SetThisActive()
    {
        this.gameObject.SetActive(true);
    }

    private void NativeAdClicked()
    {
        CommunicationController.communicationController.NativeInterstitialClicked();
        ActiveNativeAd(false);
    }

    IEnumerator CallNativeAdClickedWithDelay()
    {
        yield return new WaitForSeconds(1.5f);
        NativeAdClicked();
    }

    public void NativeAdCTAClicked()
    {
        Debug.LogError("----> NativeAdCTAClicked");
        CommunicationController.communicationController.NativeInterstitialClicked();
        ActiveNativeAd(false);
    }

    public void CloseNativeAd()
    {
        CommunicationController.communicationController.NativeInterstitialAdClosed("arg");
        ActiveNativeAd(false);        
    }

    public void SetImageIcon(Texture2D tex)
    {
        Debug.Log("NATIVE_LOG_IMG_ICON width = " + tex.width + " + height = " + tex.height);
        nativeAdIcon.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5F, 0.5F), 100.0F);
    }

    public void SetNativeImage(Texture2D tex)
    {
        Debug.Log("NATIVE_LOG_IMG_IMAGE width = " + tex.width + " + height = " + tex.height);
        nativeadimage2.texture = tex;
        // The height is fixed at 967.1 and the width follows the aspect, capped at 1835.5 with the
        // height shrunk to match. A 1200x628 image would be about 1847.96 wide, so it becomes
        // 1835.5 by about 960.58; a square image stays 967.1 by 967.1.
        float aspect = (float)tex.width / (float)tex.height;
        float x1 = 967.1f * aspect;
        float y1 = 967.1f;
        float xMax = 1835.5f;
        if (x1 > xMax)
        {
            x1 = xMax;
            y1 = xMax / aspect;
        }
        nativeadimage2.rectTransform.sizeDelta = new Vector2(x1, y1);
    }

    public void SetTextBoxPosition(float x)
    {
        textBox.transform.position = new Vector3(x, textBox.transform.position.y, textBox.transform.position.z);
    }
}
