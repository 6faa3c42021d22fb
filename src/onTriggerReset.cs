using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Fires one of three events when an object whose name matches zelena, narandzasta or ljubicasta
/// reaches this trigger, either on entry or, with onRelese set, on mouse release while it is still
/// inside.
/// </summary>
public class onTriggerReset : MonoBehaviour {

	public string zelena;
	public string narandzasta;
	public string ljubicasta;
    public bool onRelese;
	public UnityEvent onZelenaEnter;
	public UnityEvent onLjubicastaEnter;
	public UnityEvent onNarandzastaEnter;
	public UnityEvent onOtherExit;
	public GameObject otherObj;
	public bool useOnTriggerStay;
	private bool done = false;


	// Update is called once per frame
	void Update () 
    {
	    // Checked every frame, but a release only counts while otherObj is set, which the enter
	    // handlers do and the exit handler clears, and only once until the object leaves.
	    if(onRelese && !done && Input.GetMouseButtonUp(0) && otherObj != null &&  otherObj.name.Equals(zelena))
	    {
	        done = true ;
            onZelenaEnter.Invoke();
	    }
	    
        if(onRelese && !done && Input.GetMouseButtonUp(0) && otherObj != null &&  otherObj.name.Equals(narandzasta))
	    {
	        done = true;
            onNarandzastaEnter.Invoke();
	    }
	     
		if(onRelese && !done && Input.GetMouseButtonUp(0) && otherObj != null &&  otherObj.name.Equals(ljubicasta))
	    {
	        done = true;
            onLjubicastaEnter.Invoke();
	    }
		
	}
	
	/// <summary>
	/// Each name check stands alone, so if two of the name fields hold the same string, one entry
	/// fires both matching events.
	/// </summary>
	void OnTriggerEnter(Collider other) 
    {
        if(other.gameObject.name.Equals(zelena))
        {
            otherObj = other.gameObject; 
            if(otherObj.GetComponent<AssetItemMouseController>() != null)
            {
                otherObj.GetComponent<AssetItemMouseController>().enterInDestination = true;
            }
            // Without onRelese the event fires at once on entry; with it, Update fires the event
            // on mouse-up instead.
            if(!onRelese)
            {
                onZelenaEnter.Invoke();
                done = true;
            }
        }
        if(other.gameObject.name.Equals(narandzasta))
        {
            otherObj = other.gameObject;
            if(otherObj.GetComponent<AssetItemMouseController>() != null)
            {
                otherObj.GetComponent<AssetItemMouseController>().enterInDestination = true;
            }
            if(!onRelese)
            {
                onNarandzastaEnter.Invoke();
                done = true;
            }
        }
        if(other.gameObject.name.Equals(ljubicasta))
        {
            otherObj = other.gameObject;
            if(otherObj.GetComponent<AssetItemMouseController>() != null)
            {
                otherObj.GetComponent<AssetItemMouseController>().enterInDestination = true;
            }
            if(!onRelese)
            {
                onLjubicastaEnter.Invoke();
                done = true;
            }
        }
	}

    /// <summary>
    /// Unlike the 3D handler, this one does not check for a missing AssetItemMouseController before
    /// setting enterInDestination.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name.Equals(zelena))
        {
            otherObj = other.gameObject;
            otherObj.GetComponent<AssetItemMouseController>().enterInDestination = true;
            if (!onRelese)
            {
                onZelenaEnter.Invoke();
                done = true;
            }
        }
        if (other.gameObject.name.Equals(narandzasta))
        {
            otherObj = other.gameObject;
            otherObj.GetComponent<AssetItemMouseController>().enterInDestination = true;
            if (!onRelese)
            {
                onNarandzastaEnter.Invoke();
                done = true;
            }
        }
        if (other.gameObject.name.Equals(ljubicasta))
        {
            otherObj = other.gameObject;
            otherObj.GetComponent<AssetItemMouseController>().enterInDestination = true;
            if (!onRelese)
            {
                onLjubicastaEnter.Invoke();
                done = true;
            }
        }
    }
	/// <summary>
	/// Only objects with a matching name reset done, and otherObj is cleared only when it is the
	/// object leaving, so any other collider leaving has no effect here.
	/// </summary>
	void OnTriggerExit(Collider other) 
    {
        if(other.gameObject.name.Equals(zelena))
        {
            if(otherObj == other.gameObject) otherObj = null;
            if(other.GetComponent<AssetItemMouseController>()!=null)
            {
                other.GetComponent<AssetItemMouseController>().enterInDestination = false;
            }
            done = false;
            onOtherExit.Invoke();
        }
        if(other.gameObject.name.Equals(ljubicasta))
        {
            if(otherObj == other.gameObject) otherObj = null;
            if(other.GetComponent<AssetItemMouseController>()!=null)
            {
                other.GetComponent<AssetItemMouseController>().enterInDestination = false;
            }
            done = false;
            onOtherExit.Invoke();
        }
        if(other.gameObject.name.Equals(narandzasta))
        {
            if(otherObj == other.gameObject) otherObj = null;
            if(other.GetComponent<AssetItemMouseController>()!=null)
            {
                other.GetComponent<AssetItemMouseController>().enterInDestination = false;
            }
            done = false;
            onOtherExit.Invoke();
        }
	}

    
    /// <summary>
    /// Each of the three blocks runs on its own; onOtherExit fires only for a collider whose name
    /// matches none of the three while done is false.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        // Nothing here sets done, so with useOnTriggerStay these events can fire on every physics
        // step until an enter or release sets done; with onRelese the enter events wait for the
        // release.
        if(useOnTriggerStay && !done)
        {
            if(other.gameObject.name.Equals(zelena))
            {
                otherObj = other.gameObject; 
                if(!onRelese) onZelenaEnter.Invoke();
               
            }
            else if(!other.gameObject.name.Equals(narandzasta) && !other.gameObject.name.Equals(ljubicasta))
            {
                onOtherExit.Invoke();
            }
        }
        
        if(useOnTriggerStay && !done)
        {
            if(other.gameObject.name.Equals(narandzasta))
            {
                otherObj = other.gameObject;
                if(!onRelese) onNarandzastaEnter.Invoke();
            }
            else if(!other.gameObject.name.Equals(zelena) && !other.gameObject.name.Equals(ljubicasta))
            {
                onOtherExit.Invoke();
            }
        }
        
        if(useOnTriggerStay && !done)
        {
            if(other.gameObject.name.Equals(ljubicasta))
            {
                otherObj = other.gameObject;
                if(!onRelese) onLjubicastaEnter.Invoke();
            }
            else if(!other.gameObject.name.Equals(zelena) && !other.gameObject.name.Equals(narandzasta))
            {
                onOtherExit.Invoke();
            }
        }
    }
}
