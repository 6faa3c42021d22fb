/*
 * Positions a horizontal level strip so the current level sits in a chosen slot, and shows or
 * hides the left and right scroll arrows by the strip's x position. OnEnable sets the position and
 * arrow states once, Update keeps the arrows in step as the ScrollRect moves, and the two scroll
 * methods push the ScrollRect with a fixed velocity.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollProgress : MonoBehaviour
{
	public GameObject left;
	public GameObject right;
    public int fieldsPerScreen;
    public float oneFieldWidth;
    public int currentLvlPlace;
    public float velocity;
    private float startX;
   
    private ScrollRect scrollRect;

    private void Start()
    {
        scrollRect = transform.parent.parent.GetComponent<ScrollRect>();
    }
    private float maxRight;
    private void OnEnable()
    {
        // Leftmost allowed x shrinks with level count, e.g. 10 levels give -2397.2.
        maxRight = -328.32f * RasporedNivoa.instance.ukupnoNivoa + 886f;
        // Index 5, width 100, slot 2 gives -500 + 200 = -300.
        float tmp = RasporedNivoa.instance.UzmiIndexPoID(LevelController.currentLevelID) * -oneFieldWidth;
        tmp += currentLvlPlace * oneFieldWidth;

        GetComponent<RectTransform>().anchoredPosition = new Vector2(tmp, 0);

        // The left arrow hides while x >= -1100.
        if(800f + transform.localPosition.x >= -300f){
            left.SetActive(false);
        }else if (800f + transform.localPosition.x<-300f){
            left.SetActive(true);
        }
		if(transform.localPosition.x<=maxRight){
			right.SetActive(false);
		}else if(transform.localPosition.x>maxRight){
			right.SetActive(true);
		}
	}

    void Update ()
	{
		if(800f + transform.localPosition.x >= -300f){
            left.SetActive(false);
        }else if (800f + transform.localPosition.x<-300f){
            left.SetActive(true);
        }
		if(transform.localPosition.x<=maxRight){
			right.SetActive(false);
		}else if(transform.localPosition.x>maxRight){
			right.SetActive(true);
		}
	}

    public void ScrollLeft()
    {
        scrollRect.velocity = new Vector2(velocity, 0);
    }

    public void ScrollRight()
    {
        scrollRect.velocity = new Vector2(-velocity, 0);
	}
}
