/*
 * Demo that wires two buttons to a NativeCrossPromo. The show button recomputes and logs its
 * layout, and the hide button calls RecycleNativeExpress.
 */
using UnityEngine;
using UnityEngine.UI;

    /// <summary>
    /// Valvalio ads test.
    /// </summary>
    public class ValvalioAdsTest : MonoBehaviour
    {
        [SerializeField] private NativeCrossPromo crossPromo;
        [SerializeField] private Button buttonShowNative;
        [SerializeField] private Button buttonHideNative;

        private void Awake()
        {
            // Init native cross promo
            NativeCrossPromo.InitNativeExpress("YOUR_NATIVE_SLOT_ID");


            // Add button listeners
            buttonShowNative.onClick.AddListener(OnButtonShowNativeClick);
            // crossPromo and both buttons must be assigned in the inspector, since a missing
            // button makes this Awake throw. The listeners are never removed.
            buttonHideNative.onClick.AddListener(OnButtonHideNativeClick);
        }

        private void OnButtonShowNativeClick()
        {
            crossPromo.ShowNativeExpress();
        }

        private void OnButtonHideNativeClick()
        {
            crossPromo.RecycleNativeExpress();
        }

    }
