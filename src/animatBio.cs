/*
 * Cycles the animalSprite frames through a chain of Invoke calls, one frame every speed seconds.
 * It then rests on the first frame for a random delay to delay+3 seconds before repeating. While
 * AnimalBox selects the object, Update pins the first frame and sorting order 18.
 */
using UnityEngine;

public class animatBio : MonoBehaviour
{
    public float delay = 1f;
    public float speed = 1f;
    public Sprite[] animalSprite;
    [HideInInspector]
    public SpriteRenderer spriteRenderer;
    
    private bool MovementControll = true;
    private float AnimatingTime = 0;
    [HideInInspector]
    public int Count = 0;
    public bool hold;
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        Animation();
    }
    private void Update()
    {
        if(AnimalBox.selected == gameObject)
        {
            Count = 9;
            if(animalSprite.Length != 0)
            {
                spriteRenderer.sprite = animalSprite[0];
            }
            spriteRenderer.sortingOrder = 18;
        }
    }

    public void Animation()
    {
        if (animalSprite.Length != 0)
        {
            // A Count of 9, set while selected, wraps to 0 here unless there are more than nine
            // frames.
            if (Count > animalSprite.Length - 1)
            {
                Count = 0;
            }
            spriteRenderer.sprite = animalSprite[Count];
        }
        Count = Count + 1;
        if (Count == animalSprite.Length)
        {
            Count = 0;
            spriteRenderer.sprite = animalSprite[Count];
            // A delay of 0 ends the chain after one pass.
            if (delay != 0)
            {
                Invoke("Animation", UnityEngine.Random.Range(delay, delay + 3));
            }
        }
        else
        {
            Invoke("Animation", speed);
        }
    }
    public void Test()
    {
        hold = true;
        Count = 9;
        spriteRenderer.sprite = animalSprite[0];
        spriteRenderer.sortingOrder = 18;
    }
    public void Release()
    {
        hold = false;
        Count = 0;
        // CancelInvoke runs first, so the restart leaves only one chain.
        CancelInvoke();
        Animation();
    }
}
