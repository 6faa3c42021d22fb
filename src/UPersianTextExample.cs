using UnityEngine;
using UPersian.Components;
using UPersian.Utils;

public class UPersianTextExample : MonoBehaviour
{
    [SerializeField]
    RtlText upText;

    void Awake()
    {
        // You don't need to reverse the text any more, Just assign a Persian text
        upText.text = "سلام بدون نیاز به تغییر متن!";
        // Logs text, BaseText and RtlFix(BaseText) in turn so the three forms can be compared.
        MonoBehaviour.print(upText.text);
        MonoBehaviour.print(upText.BaseText);
        MonoBehaviour.print(UPersianUtils.RtlFix(upText.BaseText));
    }
}
