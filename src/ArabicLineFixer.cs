/*
 * Rebuilds the Text from ArabicText by shaping each source line with ArabicFixer and wrapping it
 * by hand to the rect's width, whenever the string is set or edited in the inspector. All wrapped
 * lines are joined with the platform newline and written once at the end.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using ArabicSupport;
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Text))]
[ExecuteInEditMode]
public class ArabicLineFixer : MonoBehaviour
{
    [TextArea]public string ArabicText;

    public void SetArabicText(string text)
    {
        ArabicText = text;
        StartCoroutine(FixLineOrderCoroutine());
    }

    private void OnValidate()
    {
        StartCoroutine(FixLineOrderCoroutine());
    }

    private IEnumerator FixLineOrderCoroutine()
    {
        var textComponent = this.GetComponent<Text>();
        var resultText = new List<string>();
        var rt = textComponent.GetComponent<RectTransform>();
        foreach (string str in ArabicText.Split('\n').ToList())
        {
            textComponent.text = ArabicFixer.Fix(str, false, false);
            var settings = textComponent.GetGenerationSettings(rt.rect.size);
            // A shaped line without spaces cannot be split, so it is kept whole even if it is
            // wider than the rect.
            if (textComponent.text.IndexOf(' ') < 0)
            {
                resultText.Add(textComponent.text);
            }
            else
            {
                var linesList = new List<string>();
                var list = textComponent.text.Split(' ').ToList();
                var line = "";
                // Words are taken from the end of the shaped string and prepended, so each
                // produced line fills from the right; a word that would overflow starts a new
                // line.
                while (list.Count > 0)
                {
                    var word = list[list.Count - 1];
                    list.RemoveAt(list.Count - 1);

                    if (textComponent.cachedTextGenerator.GetPreferredWidth(word + " " + line, settings) > rt.rect.width)
                    {
                        linesList.Add(line);
                        line = word;
                    }
                    else
                    {
                        line = line != "" ? word + " " + line : word;
                    }
                }

                if (line.Length > 0) linesList.Add(line);
                resultText.Add(String.Join(Environment.NewLine, linesList.ToArray()));
            }

            if (!Application.isEditor) yield return new WaitForEndOfFrame();
        }

        textComponent.text = String.Join(Environment.NewLine, resultText.ToArray());
    }
}
