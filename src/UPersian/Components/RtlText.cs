/*
 * Text component whose getter, when the stored "language" preference is "arabic", lays out the
 * base string again with Unity's text generator at the current rect size, turns each wrapped line
 * into an explicit line break and passes the result through UPersianUtils.RtlFix. Otherwise it
 * returns the raw base text, and the setter stores strings unchanged.
 */
namespace UPersian.Components
{
	using System.Collections.Generic;

	using UnityEngine;
	using UPersian.Utils;
	using UnityEngine.UI;
	using HorizontalWrapMode = UnityEngine.HorizontalWrapMode;
	using VerticalWrapMode = UnityEngine.VerticalWrapMode;


	/// <summary>
	/// Support for all RTL and INSCRIPTS the Unity3D is Defected for it
	/// </summary>
	[AddComponentMenu("UI/RtlText")]
	public class RtlText : Text
	{
		/// <summary>
		/// Added after a wrapped line only when that line does not already end in '\n' or '\r'.
		/// </summary>
		protected char LineEnding = '\n';


		public string BaseText
		{
			get { return base.text; }
		}

		public override string text
		{
			set { base.text = value; }
			get
			{
                if (PlayerPrefs.GetString("language").Equals("arabic"))
                {
                    var text1 = base.text;

                    cachedTextGenerator.Populate(text1, GetGenerationSettings(rectTransform.rect.size));

                    var lines = cachedTextGenerator.lines as List<UILineInfo>;

                    if (lines == null)
                        return null;

                    var result = "";

                    // Each line runs from its own start index to the next line's start, and the
                    // last line runs to the end; "abcdef" wrapped at index 3 becomes "abc" + '\n'
                    // + "def".
                    for (var i = 0; i < lines.Count; i++)
                    {
                        if (i < lines.Count - 1)
                        {
                            var startIndex = lines[i].startCharIdx;

                            var length = lines[i + 1].startCharIdx - lines[i].startCharIdx;

                            result += text1.Substring(startIndex, length);

                            if (result.Length > 0 && result[result.Length - 1] != '\n' && result[result.Length - 1] != '\r')
                            {
                                result += LineEnding;
                            }
                        }
                        else
                        {
                            var startIndex = lines[i].startCharIdx;

                            result += text1.Substring(startIndex);
                        }
                    }

                    return UPersianUtils.RtlFix(result);
                }
                else
                {
                    return BaseText;
                }
				
			}
		}

	}

}
