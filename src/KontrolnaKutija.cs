/*
 * Tracks five dial settings in strelice, each stepping through 0 to 5 and wrapping, and finishes
 * the mini-game when they match a fixed combination. Each StrelicePlus call advances one dial,
 * marks hint steps for dials already correct, then tests the whole combination. FinishDelay strips
 * the colliders, switches the lamps from red to green, removes the first asset-bar item, waits for
 * the zoom-out and ends the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KontrolnaKutija : MonoBehaviour {

	public int[] strelice;
	public GameObject pointer;
	public GameObject crvenaLampica;
	public GameObject zelenaLampica;
	public GameObject crvenaLampicaScena, zelenaLampicaScena;
	public BoxCollider kontrolnaKutija, razvodnaKutija, background;

	public void Click(GameObject obj)
	{
		// Each click turns the object 60 degrees clockwise about z, so six clicks make a full
		// turn, matching the six values each strelice entry cycles through.
		obj.transform.localRotation *= Quaternion.Euler(0, 0, -60);
		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.OKRETANJE_DUGMICA);

	}

	public void StrelicePlus(int a)
	{
		strelice[a]++;
		// Six positions per dial, so a dial at 5 advances to 0.
		if(strelice[a] == 6)
			strelice[a] = 0;
		

		CheckStepDone();
		CheckFinish();
	}

	private void CheckFinish()
	{
		// The combination is 1, 5, 4, 0, 5 for dials 0 to 4.
		if(strelice[0] == 1 && strelice[1] == 5 && strelice[2] == 4 && strelice[3] == 0 && strelice[4] == 5)
		{
			StartCoroutine(FinishDelay());
		}
	}

	private void CheckStepDone()
	{
		// Steps are marked here only while a hint is playing; CheckHintsDone runs the same checks
		// without that condition.
		if(HintWithAssets.instance.playHint)
		{
			if(strelice[0] == 1 && !HintWithAssets.instance.stepsDone[6])
			{
				HintWithAssets.instance.SetStepDone(6);
			}
			if(strelice[1] == 5 && !HintWithAssets.instance.stepsDone[7])
			{
				HintWithAssets.instance.SetStepDone(7);
			}
			if(strelice[2] == 4 && !HintWithAssets.instance.stepsDone[8])
			{
				HintWithAssets.instance.SetStepDone(8);
			}
			if(strelice[3] == 0 && !HintWithAssets.instance.stepsDone[9])
			{
				HintWithAssets.instance.SetStepDone(9);
			}
			if(strelice[4] == 5 && !HintWithAssets.instance.stepsDone[10])
			{
				HintWithAssets.instance.SetStepDone(10);
			}
		}
	}

	public void CheckHintsDone()
	{
		// Dial i maps to hint step i + 6, so dial 0 maps to step 6 and dial 4 to step 10. The
		// stepsDone test keeps a step from being set twice.
		if(strelice[0] == 1 && !HintWithAssets.instance.stepsDone[6])
			{
				HintWithAssets.instance.SetStepDone(6);
			}
			if(strelice[1] == 5 && !HintWithAssets.instance.stepsDone[7])
			{
				HintWithAssets.instance.SetStepDone(7);
			}
			if(strelice[2] == 4 && !HintWithAssets.instance.stepsDone[8])
			{
				HintWithAssets.instance.SetStepDone(8);
			}
			if(strelice[3] == 0 && !HintWithAssets.instance.stepsDone[9])
			{
				HintWithAssets.instance.SetStepDone(9);
			}
			if(strelice[4] == 5 && !HintWithAssets.instance.stepsDone[10])
			{
				HintWithAssets.instance.SetStepDone(10);
			}
	}

	private IEnumerator FinishDelay()
	{
		// Only the collider components are destroyed, not their GameObjects, so the children can
		// no longer be hit by clicks or raycasts during the delay.
		foreach(BoxCollider b in GetComponentsInChildren<BoxCollider>())
		{
			Destroy(b);
		}
		SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
		pointer.SetActive(false);
		AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[0]);

		// The controller on kontrolnaKutija is reached here, before that collider is destroyed a
		// few lines below.
		kontrolnaKutija.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(4);
		crvenaLampica.SetActive(false);
		zelenaLampica.SetActive(true);
		crvenaLampicaScena.SetActive(false);
		zelenaLampicaScena.SetActive(true);

		Destroy(kontrolnaKutija);
		Destroy(razvodnaKutija);
		Destroy(background);
		transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
		// About 1.6 s passes in total before FinishLevel: 1.3 s here plus the 0.3 s Invoke.
		yield return new WaitForSeconds(1.3f);
		transform.parent.GetComponent<SetAnimationBool>().setBoolFalse("Front");

		Invoke("FinishLevel", 0.3f);
	}

	private void FinishLevel()
	{
		Level.instance.FinishLevel();
	}
}
