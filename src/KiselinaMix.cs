/*
 * Keeps a mixture on a draggable object as a water flag, coal and oxygen counts and a cobalt
 * count, and shows it as a formula string. Outside callers use AddWater, AddCoal, AddOxygen and
 * AddCobalt to change the counts, show or hide child indicators and play sounds, then call
 * CheckText. CheckText rebuilds the text on child 2 with a fresh fade-in, updates hint steps and
 * calls CheckFinish, which completes the step when water is set, coal is 1 and oxygen is 3. Reset
 * and ResetOtpad clear every count and move hint steps 6–9 back to their start. Press, Drag and
 * Release move the object and return it to where it started.
 */
using UnityEngine;
using UnityEngine.UI;

public class KiselinaMix : MonoBehaviour {

	/// <summary>
	/// Distance in screen pixels the pointer must move from the press point, on either axis, before
	/// a drag that began with an asset selected turns into a real drag.
	/// </summary>
	float range = 50;

	public bool water;
    public int coal;
    public int oxygen;

    Vector3 oldPosition;
    Vector3 startPos;
	public BoxCollider cobalt;

	public GameObject pointer;
    public GameObject otpadSmoke;
    Vector3 pressedPos;

    bool canDrag;

	/// <summary>
	/// Seconds to wait before the finish sound; the last Add call sets it (0.7 for water or coal, 2
	/// for oxygen).
	/// </summary>
	float delayAfterKiselina;

	int cobaltAdded;

	string finalText = "";

	void Start () {
		// Passing false leaves the child indicators untouched, and nothing happens at all when
		// every count is still at its default.
		Reset(false);
		startPos = transform.position;
		HintWithAssets.instance.SetStepDone(6);
		delayAfterKiselina=0.7f;
	}

	public void Press()
    {
         // The z value is the distance from the camera to the object, so ScreenToWorldPoint lands
         // on the object's own plane.
         Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
         oldPosition = Camera.main.ScreenToWorldPoint(mousePos);
         pressedPos=mousePos;

         // With no asset selected the object picks up at once; otherwise Drag waits for the
         // pointer to pass range.
         if (AssetBar.selected == null)
         {
			Debug.Log("Press");
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PICKUP_H20_BOTTLE);
            canDrag = true;
         }
         else
         {
             canDrag = false;
         }
    }

    public void Release()
    {
        transform.position = startPos;
    }

    public void Drag()
    {
        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
        if (canDrag)
        {
               Vector3 worldMousePos = Camera.main.ScreenToWorldPoint(mousePos);
               Vector3 offset = worldMousePos - oldPosition;
               // Dropping z keeps the object on its plane, and storing worldMousePos makes each
               // offset relative to the previous frame.
               offset.z = 0;
               transform.position += offset;
               oldPosition = worldMousePos;
        }

        if(!canDrag){
            // Example: pressed at x=200, the pointer at x=251 is past 200+50, so dragging starts
            // and the selected asset's highlight is made fully transparent.
            if(mousePos.x > pressedPos.x + range || mousePos.x < pressedPos.x - range ||mousePos.y > pressedPos.y + range || mousePos.y < pressedPos.y - range)
            {
                   canDrag = true;
                   Color temp1 = AssetBar.selected.transform.parent.GetChild(1).GetComponent<Image>().color;
                   temp1.a = 0;
                   AssetBar.selected.transform.parent.GetChild(1).GetComponent<Image>().color = temp1;
                   AssetBar.instance.ClearSelected();
                    // tempShadow is only set through CheckSenka, so it is null until that has been
                    // called.
                    if(tempShadow != null){
                        tempShadow.SetActive(false);
                    }
            }
        }
    }

	void CheckText()
    {

		// A mixture at the caps (coal 5, oxygen 5, with water) is thrown away instead of shown.
		if(water == true && coal >= 5 && oxygen >=5)
		{
			Reset(true);
			transform.GetChild(2).gameObject.SetActive(false);

			return;
		}

		CheckHint();



		if(HintWithAssets.instance.playHint)
        {
            pointer.SetActive(false);
        }
		// Parts always come in the order Co, H2, C, O; water, coal 1 and oxygen 3 give "H2CO3".
		finalText=GetCobaltString() + GetWaterString() + GetCoalString() + GetOxygenString();
		transform.GetChild(2).GetComponent<FadeInSpriteBetter>().CancelInvoke();
		transform.GetChild(2).GetChild(0).GetComponent<TextMesh>().text = finalText;

		// Turning the sign off, zeroing its alpha and turning it back on makes the fade start
		// again from transparent for every change.
		transform.GetChild(2).gameObject.SetActive(false);
		Color temp = transform.GetChild(2).GetComponent<SpriteRenderer>().color;
		temp.a=0;
		transform.GetChild(2).GetComponent<SpriteRenderer>().color = temp;
		transform.GetChild(2).gameObject.SetActive(true);
		transform.GetChild(2).GetComponent<FadeInSpriteBetter>().FadeIn();

		CheckFinish();

		if(HintWithAssets.instance.playHint)
        {
            AssetBar.instance.DeseltAll();
        }

	}

	void CheckFinish()
    {
		// Checked after the text is shown, so the finished formula is visible before the assets
		// are removed.
		if(water == true && coal == 1 && oxygen == 3)
		{
			Debug.Log(delayAfterKiselina);
			Invoke("DelayAchievement", delayAfterKiselina);
			transform.GetChild(0).gameObject.SetActive(true);
			transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(3).gameObject.SetActive(false);
            transform.GetChild(4).gameObject.SetActive(false);
            transform.GetChild(5).gameObject.SetActive(false);
            transform.GetChild(6).gameObject.SetActive(false);
			HintWithAssets.instance.SetStepDone(2);
			// The first four asset slots are removed by index, one after another.
			AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[0]);
			AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[1]);
			AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[2]);
			AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[3]);
			GetComponent<ObjectClickEvents>().DisableAll();
			GetComponent<ObjectClickEvents>().ActivateListenerOnClick(1);
			// Destroys only the BoxCollider component, not its GameObject.
			Destroy(cobalt);

        }
     }

	void DelayAchievement()
    {
		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
	}

    string GetCoalString()
    {
        // A count of 1 gives the bare symbol and a count above 1 adds the number; zero or negative
        // gives nothing.
        if(coal == 0){
            return "";
        }else if(coal == 1)
        {
            return "C";
        }
        else if(coal > 1)
        {
            return "C" + coal;
        }
        return "";
    }


    string GetOxygenString()
    {
        if(oxygen == 0){
            return "";

        }else if(oxygen == 1)
        {
            return "O";
        }
        else if(oxygen > 1)
        {
            return "O" + oxygen;
        }
        return "";
    }

    string GetWaterString()
    {
        if(!water) return ""; else return "H2";
    }

	string GetCobaltString()
    {
 
        if(cobaltAdded == 0)
        {
            return "";
        }
        else if(cobaltAdded == 1)
        {
            return "Co";
        }
        else if(cobaltAdded > 1)
        {
            return "Co" + cobaltAdded;
        }
        return "";
     }

    public void AddWater()
    {
		// Any cobalt already in the mixture makes each Add method empty it instead of adding.
		if(cobaltAdded != 0)
		{
			Reset(true);
			Debug.Log("Voda1");

			return;
		}


        if(!water)
        {
			Debug.Log("Voda2");
			transform.GetChild(1).gameObject.SetActive(true);
			transform.GetChild(1).GetComponent<FadeInSpriteBetter>().FadeIn();
			water = true;
			SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LIQUIDS);
			// Water also adds one oxygen, capped at 5; water then one AddOxygen gives 1+2=3, the
			// count CheckFinish needs.
			oxygen++;
			if(oxygen > 5) oxygen = 5;
			delayAfterKiselina=0.7f;
			CheckText();
        }
        else
        {
			Debug.Log("Voda3");
			// A second water does not change the mixture; it only clears the selected asset and
			// its highlight.
			Color temp1 = AssetBar.selected.transform.parent.GetChild(1).GetComponent<Image>().color;
            temp1.a = 0;
            AssetBar.selected.transform.parent.GetChild(1).GetComponent<Image>().color = temp1;
            AssetBar.instance.ClearSelected();
        }
    }


    public void AddCoal()
    {
		if(cobaltAdded != 0)
		{
			Reset(true);
			return;
		}


        // Coal goes up by one per call up to 5; adding when already at 5 empties the mixture.
        if(coal < 5)
        {
            if(coal < 1)
			{
			transform.GetChild(3).gameObject.SetActive(true);
			transform.GetChild(3).GetComponent<FadeInSpriteBetter>().FadeIn();
			}
			SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SIPANJE_C_I_CO);
            coal++;
			delayAfterKiselina=0.7f;
			CheckText();
        }
        else
        {
            Color temp1 = AssetBar.selected.transform.parent.GetChild(1).GetComponent<Image>().color;
            temp1.a = 0;
            AssetBar.selected.transform.parent.GetChild(1).GetComponent<Image>().color = temp1;
           AssetBar.instance.ClearSelected();

			Reset(true);
        }
    }

    public void AddOxygen()
    {
		if(cobaltAdded != 0)
		{
			Reset(true);
			return;
		}


        if(oxygen < 5)
        {
            if(oxygen < 1)
			{
			transform.GetChild(4).gameObject.SetActive(true);
			 }
            // Oxygen goes up by two per call and is capped at 5, so it runs 0, 2, 4, 5; oxygen
            // alone never reaches 3, so water is needed.
            oxygen+=2;
			SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.GAS);
			if(oxygen > 5) oxygen = 5;
			delayAfterKiselina=2f;
			CheckText();
        }
        else
        {
            Color temp1 = AssetBar.selected.transform.parent.GetChild(1).GetComponent<Image>().color;
            temp1.a = 0;
            AssetBar.selected.transform.parent.GetChild(1).GetComponent<Image>().color = temp1;
            AssetBar.instance.ClearSelected();

			Reset(true);
        }
    }

    public void Reset(bool withCobalt)
    {

		// Does nothing when the mixture is already empty, so there is no waste sound and no hint
		// change.
		if(water == true ||coal!=0 || oxygen!=0 || cobaltAdded !=0)
		{
			SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SIPANJE_U_OTPAD);

        finalText="";
        water = false;
        coal = 0;
        oxygen = 0;
		cobaltAdded = 0;
		if(withCobalt)
		{
			transform.GetChild(1).gameObject.SetActive(false);
			transform.GetChild(3).gameObject.SetActive(false);
			transform.GetChild(4).gameObject.SetActive(false);
			// Child 5 is shown only on this path; ResetOtpad shows otpadSmoke instead.
			transform.GetChild(5).gameObject.SetActive(true);
			transform.GetChild(6).gameObject.SetActive(false);
		}
		HintWithAssets.instance.SetStepDone(6);
		HintWithAssets.instance.SetStepNotDone(7);
		HintWithAssets.instance.SetStepNotDone(8);
		HintWithAssets.instance.SetStepNotDone(9);
		}

	}

	public void ResetOtpad(OnTriggerEnterEvent otee)
	{
		if(water == true ||coal!=0 || oxygen!=0 || cobaltAdded !=0)
		{
			// Clears the trigger's stored object before emptying the mixture.
			otee.otherObj = null;
			SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SIPANJE_U_OTPAD);

			finalText="";
			water = false;
			coal = 0;
			oxygen = 0;
			cobaltAdded = 0;
			transform.GetChild(1).gameObject.SetActive(false);
			transform.GetChild(3).gameObject.SetActive(false);
			transform.GetChild(4).gameObject.SetActive(false);
			otpadSmoke.gameObject.SetActive(true);
			transform.GetChild(6).gameObject.SetActive(false);
			HintWithAssets.instance.SetStepDone(6);
			HintWithAssets.instance.SetStepNotDone(7);
			HintWithAssets.instance.SetStepNotDone(8);
			HintWithAssets.instance.SetStepNotDone(9);
		}
	}

	public void ClearKobalt()
	{
		// Drops the cobalt and its indicator without a sound and without touching the hint steps.
		cobaltAdded = 0;
		transform.GetChild(6).gameObject.SetActive(false);
	}



    public void AddCobalt()
    {

		if(cobaltAdded < 5)
        {
            // Cobalt only goes into an otherwise empty mixture, up to 5; any other case empties
            // everything.
            if(coal == 0 && oxygen == 0 && !water)
			{
				transform.GetChild(6).gameObject.SetActive(true);
				SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SIPANJE_C_I_CO);
				cobaltAdded++;
				CheckText();
			}
			else
			{
				Reset(true);
			}
		}
		else
		{
			Reset(true);
		}
	}

	public void CheckHint()
    {
        // Step 6 is undone once coal or oxygen passes the amounts CheckFinish needs, while steps
        // 7, 8 and 9 track water, oxygen 3 and coal 1.
        if(coal > 1 || oxygen > 3)
        {
            HintWithAssets.instance.SetStepNotDone(6);
        }
        if(water)
        {
            HintWithAssets.instance.SetStepDone(7);
        }
        if(coal == 1)
        {
            HintWithAssets.instance.SetStepDone(9);
        }
        if(oxygen == 3)
        {
            HintWithAssets.instance.SetStepDone(8);
        }
    }

	GameObject tempShadow;
	/// <summary>
	/// Keeps the shadow so Drag can hide it later, and hides it now if no asset is selected.
	/// </summary>
	public void CheckSenka(GameObject tempObj){
		tempShadow = tempObj;
		if(AssetBar.selected == null){
			tempObj.SetActive(false);
		}
	}
}
