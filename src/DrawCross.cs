/*
 * Lets the player trace a path over a 5x5 grid of dots while holding the left mouse button.
 * ShowDrawingTable spawns the dots under DrawingTable. Each frame the button is held, Update
 * raycasts from the main camera: the first dot hit gets a LineRenderer, and each later dot becomes
 * a line point. On release the path is kept only if it ended on the dot it started from. Otherwise
 * ClearLineRenderer removes the renderer and resets the stroke state that these methods share.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DrawCross : MonoBehaviour 
{
	#region PUBLIC FIELDS

	//Ovaj brojs se unose iskljucivo neparni
	private int[]	winCombination = {1,3,5,7,9,11,13,15,17,19,21,23};
	private const int zAxcisForDot = 0;
	private const int zAxcisForLine = 5;
	#endregion

	#region PRIVATE FIELDS

	private Camera HudCamera;
	private	Ray ray;
	private RaycastHit hit;
	private List<Vector3> allPointsPositions = new List<Vector3>();
	/// <summary>
	/// Names of the dots visited in the current stroke, starting with the first dot;
	/// CheckDrawedShape compares its first and last entries.
	/// </summary>
	private List<string> listOfAddedDots = new List<string> ();
	#endregion

	#region INSPECTOR FIELDS

	public Material materialForLineRenderer;
	public GameObject DrawingTable;
	public GameObject dotPrefab;

	#endregion

	#region PRIVATE CLASS FIELDS

	private bool addedLineRenderer = false;
	private GameObject startDot;
	private GameObject previousDot;
	#endregion

	#region SERVICE FUNCTIONS

	public void ClickedOnComputer()
	{
		ShowDrawingTable ();
	}

	public void ShowDrawingTable(){
		DrawingTable.SetActive (true);

		// i and j run 0..4, so the offsets -2..2 centre the grid on the table. For example, i=3,
		// j=1 gives the name "dot_31", which Update matches by its "dot_" part.
		for (int i = 0; i < 5; i++) {
			for (int j = 0; j < 5; j++) {
				GameObject dot = Instantiate (dotPrefab, DrawingTable.transform.position + new Vector3(-2 + i, -2+j, 0f), Quaternion.identity);
				dot.name = "dot_" + i.ToString ()+j.ToString ();
				dot.transform.SetParent (DrawingTable.transform);
				dot.transform.localPosition = new Vector3 (dot.transform.localPosition.x, dot.transform.localPosition.y, 0f);

			}
		}
	}

	public void OnEnable() {
		if(HudCamera == null) {
			print ("Hud Camera je null");
			HudCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		}
	}

	bool CheckForNewPosition(GameObject newObject){
		Vector3 newPosition = newObject.transform.localPosition;
		Vector3 prevPosition = previousDot.transform.localPosition;

		float dist = Vector3.Distance(prevPosition, newPosition);

		// Unity compares Vector3 approximately. previousDot must already be set by
		// AddLineRendererOnFirstDot.
		if(prevPosition != newPosition)
			return true;
		else
			return false;
	}

	void Update()
    {

		if (Input.GetMouseButton (0)) {
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit)) {
				//Ukoliko je to dot i ukoliko TO NIJE ZADNJI
				if (hit.collider.name.Contains ("dot_") && !addedLineRenderer ) {
					AddLineRendererOnFirstDot (hit.collider.name);
				} else if(hit.collider.name.Contains ("dot_") &&  addedLineRenderer){

					GameObject visitedDot = GameObject.Find (hit.collider.name).transform.gameObject;
					// Staying over the dot just added fails this test, so that dot is not added
					// again each frame; returning to an earlier dot, such as the start, adds it
					// again.
					if (CheckForNewPosition (visitedDot)) {
						DrawLine (hit.collider.name);
					}
				}
			}
		}

		if (Input.GetMouseButtonUp (0)) { 
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit)) {
				CheckDrawedShape(hit.collider.name);
			} else {
				ClearLineRenderer ();
			}
		}
    }

	void AddLineRendererOnFirstDot(string dotName){
		
		Debug.Log ("<color=red>POZVAO ADD LINE RENDERER</color>");
		startDot = GameObject.Find(dotName).transform.gameObject;
		previousDot = startDot;

		// If the dot already has a renderer, as after a closed shape was kept, nothing is added
		// and addedLineRenderer stays false, so the next frame over a dot lands here again.
		if (startDot.GetComponent<LineRenderer> () == null) {
			addedLineRenderer = true;
			startDot.AddComponent<LineRenderer> ();
			startDot.GetComponent<LineRenderer> ().material = materialForLineRenderer;
			startDot.GetComponent<LineRenderer> ().useWorldSpace = false;
			startDot.GetComponent<LineRenderer> ().startWidth = 0.1f;
			startDot.GetComponent<LineRenderer> ().endWidth = 0.1f;
			listOfAddedDots.Add (dotName);
		}

	}

	void DrawLine(string dotName){
		GameObject newDot = GameObject.Find(dotName).transform.gameObject;
		previousDot = newDot;
		listOfAddedDots.Add (dotName);
		allPointsPositions.Add (new Vector3(newDot.transform.localPosition.x, newDot.transform.localPosition.y, zAxcisForLine));
		// The count grows by one per call and only the newest index is written; earlier points
		// were set by earlier calls.
		startDot.GetComponent<LineRenderer> ().positionCount = allPointsPositions.Count;
		startDot.GetComponent<LineRenderer> ().SetPosition (allPointsPositions.Count-1, new Vector3(allPointsPositions [allPointsPositions.Count-1].x, allPointsPositions [allPointsPositions.Count-1].y, zAxcisForLine));

	}

	void CheckDrawedShape(string hitObject){
		if (hitObject.Contains ("dot_") && listOfAddedDots.Count > 0) {
			Debug.Log ("<color=green>LAST: "+ listOfAddedDots.Last() +"</color>");
			Debug.Log ("<color=green>First: "+ listOfAddedDots.First() +"</color>");
			// A shape counts as closed when the last visited dot name equals the first. A stroke
			// of a single dot does not count, since First and Last are the same entry.
			if (listOfAddedDots.Count > 1 && listOfAddedDots.Last () == listOfAddedDots.First ()) {
				Debug.Log ("<color=green>CLOSED SHAPE</color>");
			} else {
				Debug.Log ("<color=red>OPEN SHAPE</color>");
				ClearLineRenderer ();
			}
		} else {
			Debug.Log ("<color=red>OPEN SHAPE</color>");
			ClearLineRenderer ();
		}

	}

	void ClearLineRenderer(){
		try {
			// Before any stroke, startDot is null, so this throws and the catch only logs; stroke
			// state is reset only when a renderer is found.
			if (startDot.GetComponent("LineRenderer") != null) {
				Destroy (startDot.GetComponent ("LineRenderer"));
				listOfAddedDots.Clear ();
				allPointsPositions.Clear ();
				addedLineRenderer = false;
			}
		} catch (System.Exception) {
			print ("LineRenderer is null");
		}
	}
	#endregion
}
