/*
 * Handles taps on the level background and which mini-game is open. Start registers a static
 * instance and routes drags to camera movement. The methods read opened through that instance, so
 * the open state is shared. A press toggles the selected bar item on or off the scene, and a
 * release forwards to it unless StaySelected was called first. Opening an object closes any other,
 * turns off the other mini-game colliders, and deselects. Closing turns them back on unless a hint
 * is playing.
 */
using UnityEngine;

public class BackgroundControllerMuzickoLvl1: MonoBehaviour
{

    public GameObject[] miniGames;
    /// <summary>
    /// Set in Start, so the last instance to start is the one all methods use.
    /// </summary>
    public static BackgroundControllerMuzickoLvl1 instance;
    [HideInInspector]  
    public GameObject opened;
    public bool itemStaySelected;
    void Start()
    {
        GetComponent<ObjectClickEvents>().onDrag.AddListener(TouchController.instance.MoveCamera);
        instance = this;
    }

    /// <summary>
    /// Runs only when an item is selected and no mini-game is open. A shown item is deactivated,
    /// otherwise it is shown on the scene.
    /// </summary>
    public void Pressed()
    {
        if(AssetBarMuzickoLvl1.selected != null && instance.opened == null)
        {
            if(AssetBarMuzickoLvl1.selected.GetComponent<AssetBarItemMuzickoLvl1>().showedOnScene)
            {
                AssetBarMuzickoLvl1.selected.GetComponent<AssetBarItemMuzickoLvl1>().Deactivate();
            }
            else
            {
                AssetBarMuzickoLvl1.selected.GetComponent<AssetBarItemMuzickoLvl1>().SetActiveOnScene();
            }
        }
    }

    public void StaySelected()
    {
        itemStaySelected = true;
    }

    public void Relesed()
    {
        // Captured first, so the stay-selected branch uses the item that was selected when the
        // release began.
        GameObject temp = AssetBarMuzickoLvl1.selected ;
        if(AssetBarMuzickoLvl1.selected != null && !itemStaySelected)
        {
            AssetBarMuzickoLvl1.selected.GetComponent<AssetBarItemMuzickoLvl1>().Relesed();
        }
        if(itemStaySelected && temp != null)
        {
            temp.GetComponent<AssetBarItemMuzickoLvl1>().Select();
            temp.GetComponent<AssetBarItemMuzickoLvl1>().Select();
            // The flag applies to a single release only.
            itemStaySelected = false;
        }
    }


    /// <summary>
    /// Performs the same steps as CloseOpenedObject.
    /// </summary>
    public void CloseOpenedMiniGame()
    {
        
        if( instance.opened != null)
        {
            instance.opened.GetComponent<MiniGameContrloller>().Close();
            foreach (GameObject obj in miniGames)
            {
                if(obj != instance.opened)
                {
                    // Colliders stay off while a hint plays.
                    if(obj.GetComponent<Collider>() != null && !HintWithAssets.instance.playHint)
                    {
                        obj.GetComponent<Collider>().enabled = true;
                    }
                }
            }
            instance.opened = null;
        }
    }

    public void CloseOpenedObject()
    {
        if(instance.opened != null)
        {
            instance.opened.GetComponent<MiniGameContrloller>().Close();
            foreach (GameObject obj in miniGames)
            {
                if(obj != instance.opened)
                {
                    if(obj.GetComponent<Collider>() != null && !HintWithAssets.instance.playHint)
                    {
                        obj.GetComponent<Collider>().enabled = true;
                    }
                }
            }
            instance.opened = null;
        }
    }

    /// <summary>
    /// Reopening the object that is already open skips Close but still disables the other colliders
    /// and deselects.
    /// </summary>
    public void OpenObject(GameObject obj)
    {
        HintWithAssets.instance.SetDelay(1);
        if(obj != instance.opened)
        {
            CloseOpenedObject();
        }
        instance.opened = obj;
        foreach(GameObject o in miniGames)
        {
            if(o != instance.opened)
            {
                if(o.GetComponent<Collider>() != null)
                {
                    o.GetComponent<Collider>().enabled = false;
                }
            }
        }
        if(AssetBarMuzickoLvl1.selected != null)
        {
            AssetBarMuzickoLvl1.selected.GetComponent<AssetBarItemMuzickoLvl1>().Deactivate();
        }
    }

    public void DisableTouch()
    {
        if(GetComponent<Collider>() != null)
        {
            GetComponent<Collider>().enabled = false;
        }
    }

    public void EnableTouch()
    {
        if(GetComponent<Collider>() != null)
        {
            GetComponent<Collider>().enabled = true;
        }
    }

    /// <summary>
    /// Compares by reference against each entry.
    /// </summary>
    public bool IsMiniGame(GameObject o)
    {
        foreach(GameObject oo in miniGames)
        {
            if(oo == o)
            {
                return true;
            }
        }
        return false;
    }

}
