/*
 * On hover, empties its piece's position and deactivates the selected asset-bar item, unless a
 * selected piece has a different positionID; the static moved lets only one such hover act.
 */
using UnityEngine;
using UnityEngine.UI;

public class KugliceTrigger : MonoBehaviour 
{
	public KuglicaPiece pos;
	public int ID;
	public static bool moved;

	void Start () 
	{
		moved=false;
	}
	void OnMouseOver () 
	{
		if(!moved)
		{
			if(KuglicaPiece.selected!=null && ID!=KuglicaPiece.selected.GetComponent<KuglicaPiece>().positionID)
			{
				return;
			}
			if(AssetBar.selected!=null)
			{
				AssetBar.selected.GetComponent<AssetBarItem>().Deactivate();
			}
			pos.EmptyPos();
			moved=true;
		}
		
	}
}
