/*
 * Copies the state of each polja entry onto the slots entry with the same index. If child 0 is
 * active, the slot gets iks; if child 1 is active, it gets oks; otherwise it gets no sprite and a
 * white tint. The tint comes from the active child's first child. Start runs this once, and the
 * static instance lets other code run it again.
 */
using UnityEngine;

public class IksOksController : MonoBehaviour
{
    public Sprite iks;
    public Sprite oks;
    public static IksOksController instance;
    public GameObject[] slots;
    public GameObject[] polja;


	void Awake()
    {
        instance = this;
    }

	void Start () {
        CheckPolja();
	}
    public void CheckPolja()
    {
        for(int i = 0; i < polja.Length; i++)
        {
            // Entries with fewer than two children are skipped and keep their previous sprite.
            // slots needs at least as many entries as polja.
            if(polja[i].transform.childCount > 1)
            {
                if(polja[i].transform.GetChild(0).gameObject.activeSelf)
                {
                    slots[i].GetComponent<SpriteRenderer>().sprite = iks;
                    slots[i].GetComponent<SpriteRenderer>().color = polja[i].transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().color;
                }
                else if(polja[i].transform.GetChild(1).gameObject.activeSelf)
                {
                    slots[i].GetComponent<SpriteRenderer>().sprite = oks;
                    slots[i].GetComponent<SpriteRenderer>().color = polja[i].transform.GetChild(1).GetChild(0).GetComponent<SpriteRenderer>().color;
                }
                else
                {
                    slots[i].GetComponent<SpriteRenderer>().sprite = null;
                    slots[i].GetComponent<SpriteRenderer>().color = Color.white;
                }
            }
        }
    }
}
