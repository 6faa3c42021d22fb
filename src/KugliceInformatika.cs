/*
 * One dot of a connect-the-dots drawing whose state (drawing flag, last and previous dot, lines
 * already drawn) is held by the DrawObject on its parent. Press starts a line at this dot,
 * OnMouseEnter extends it when the pointer moves onto another dot with a different ID, and Click
 * adds a line in hint mode. Each line is keyed by CalculateLine so the same pair is never drawn
 * twice.
 */
using UnityEngine;

public class KugliceInformatika : MonoBehaviour {

    public int ID;
	DrawObject drawObj;

    void Start () {
		drawObj = transform.parent.GetComponent<DrawObject>();
	}

    public void Press()
    {
        // In hint mode only the current step's dot may start a line.
        if(HintWithAssets.instance.playHint)
        {
            if(HintWithAssets.instance.stepObject[HintWithAssets.currentStep] != gameObject)
            {
                return;
            }
        }

        drawObj.StartDrawing(transform.position);
        drawObj.lastDot = gameObject;
        drawObj.previousDot = gameObject;
    }

    public void OnMouseEnter()
    {
        // Rejects the dot just reached, the one before it, and any dot that shares the last dot's
        // ID.
        if(DrawObject.drawing && drawObj.lastDot != gameObject && drawObj.previousDot != gameObject && ID != drawObj.lastDot.GetComponent<KugliceInformatika>().ID && drawObj.followMouse)
        {
            Debug.Log(CalculateLine());
            int line = CalculateLine();
            // A line already drawn in either direction stops the move, so lastDot stays where it
            // was.
            if(!drawObj.lines.Contains(line))
            {
                drawObj.lines.Add(line);
            }
            else
            {
                return;
            }
            drawObj.previousDot = drawObj.lastDot;
            drawObj.lastDot = gameObject;
            drawObj.AddLine(transform.position);
        }
    }

    public void Click()
    {
        if(HintWithAssets.instance.playHint)
        {
            if(drawObj != null && drawObj.lastDot != null && drawObj.previousDot != null
            && drawObj.lastDot != gameObject && drawObj.previousDot != gameObject
            && ID != drawObj.lastDot.GetComponent<KugliceInformatika>().ID
            && HintWithAssets.instance.stepObject[HintWithAssets.currentStep] != gameObject)
            {
                    int line = CalculateLine();
                    if(!drawObj.lines.Contains(line))
                    {
                        drawObj.lines.Add(line);
                    }
                    else
                    {
                        return;
                    }
                    drawObj.previousDot = drawObj.lastDot;
                    drawObj.lastDot = gameObject;
                    drawObj.AddNewLine(transform.position);
            }
        }
    }
    
    int CalculateLine()
    {
        // The smaller ID goes first so the key does not depend on direction: IDs 3 then 1 give
        // "13", parsed as 13.
        int id = ID;
        int lastID = drawObj.lastDot.GetComponent<KugliceInformatika>().ID;
        
        string temp;

        if(id < lastID)
        {
            temp = ID.ToString() + drawObj.lastDot.GetComponent<KugliceInformatika>().ID.ToString();
        }
        else
        {
            temp = drawObj.lastDot.GetComponent<KugliceInformatika>().ID.ToString() + ID.ToString();
        }

        return int.Parse(temp);
    }
}
