/*
 * Opens the box on click, but while an asset is selected it only calls Select on that asset.
 * Opening disables its own collider, sets "Front", and disables cut wires via CheckCollider and
 * the optional kljesta collider.
 */
using UnityEngine;

public class Kuciste : MonoBehaviour {
    public SetAnimationBool tablaAnim;
    public BackgroundController background;
    public Kljesta trigger;
    public BoxCollider kljesta;
 
    void Start()
    {
    }

    // Update is called once per frame
    void Update () {
	}


    public void Click()
    {
        if (AssetBar.selected != null)
        {
            AssetBar.selected.GetComponent<AssetBarItem>().Select();
            return;
        }

        GetComponent<BoxCollider>().enabled = false;
        tablaAnim.setBoolTrue("Front");
        background.OpenObject(gameObject);

        trigger.CheckCollider();

        if (kljesta != null)
        {
            kljesta.enabled = false;
        }
      

       
    }
}
