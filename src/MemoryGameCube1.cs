/*
 * Runs a pairing game across cubes that share static selection state. Each tap flips a cube; the
 * first pick is stored in obj1, and the second is compared against obj1's three match names. A
 * matching pair is locked and counted, and after eight matches the board plays its exit animation
 * and the Level four parents up finishes. A third flip while a mismatched pair is showing flips
 * that pair back, then takes the new cube as the first pick.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MemoryGameCube1 : MonoBehaviour
{
	public GameObject pic;
	public String match1, match2, match3;
	private static GameObject obj1;
	private static GameObject obj2;
	private static int activator;
	private static String name1;
	private static String name2;
	private static int correct = 0;
	[HideInInspector]
	public String locked;
	void Start()
	{
		// Taps are ignored until the collider is enabled again.
		GetComponent<BoxCollider>().enabled = false;

		// Each cube's Start resets the shared activator and match count.
		activator = 0;
		correct = 0;
	}
	public void Enable()
	{
		pic.gameObject.SetActive(true);
	}

	public void Disable()
	{
		pic.gameObject.SetActive(false);
	}

	public void MemoryGame()
	{
		if (this.locked != "locked")

			if (activator <= 3)
			{
			gameObject.GetComponent<Animator>().Play("MemoryGameCube");
			activator++;
				// Trace: two mismatched flips leave activator at 2, a third tap makes it 3, the
				// old pair turns back and activator drops to 1 for the new first pick.
				if (activator == 3)
				{
					obj1.GetComponent<Animator>().Play("MemoryGameCubeBack");
					obj2.GetComponent<Animator>().Play("MemoryGameCubeBack");
					obj1 = null;
					obj2 = null;
					activator -= 2;
				}

				if (obj1 == null)
				{
					obj1 = this.gameObject;
					name1 = this.gameObject.name;
				}
				else
				{
					obj2 = this.gameObject;
					name2 = this.gameObject.name;
					// The match is decided by obj1's list against this cube's name, so a pair is
					// recognised in both tap orders only if both cubes list each other.
					if (obj1.GetComponent<MemoryGameCube1>().match1.Equals(name2)
						|| obj1.GetComponent<MemoryGameCube1>().match2.Equals(name2)
						|| obj1.GetComponent<MemoryGameCube1>().match3.Equals(name2))
					{
						obj1.GetComponent<MemoryGameCube1>().Locked();
						this.Locked();
						correct++;
						obj1 = null;
						obj2 = null;
						// Clearing activator after a match lets the next tap start a fresh pair.
						activator = 0;
					}
				}
			}
			else if (activator > 0 && this.locked != "locked")
			{
			gameObject.GetComponent<Animator>().Play("MemoryGameCubeBack");
			activator--;
		}

		// correct is static, so it counts matches across all cubes.
		if (correct == 8)
		{
			correct = 0;
			transform.parent.parent.GetComponent<Animator>().Play("toBack");
			transform.parent.parent.parent.parent.GetComponent<Level>().FinishLevel();
		}
	}
	public void Locked()
	{
		// Locking only writes an empty state; Unlock is the way back.
		if (string.IsNullOrEmpty(this.locked))
		{
			this.locked = "locked";
		}
	}
	public void Unlock()
	{
		this.locked = "";
	}
	IEnumerator Delay()
	{
		yield return new WaitForSeconds(1);
	}
}
