/*
 * Spawns a splash particle at the next transform in kapljice, cycling through them in order, and
 * plays the sound on a spawned copy of ks. ChangeToMain and ChangeToSecond swap which prefab later
 * splashes use.
 */
using UnityEngine;

public class Kapljice : MonoBehaviour {

	public Transform[] kapljice;
	public GameObject particle;
	public GameObject mainParticle;
	public GameObject secondParticle;
	public GameObject ks;

	public int current;

	public void ChangeSplash()
	{
		GameObject ef0 = Instantiate(particle, kapljice[current].position, Quaternion.identity, transform.parent);
		GameObject temp = Instantiate(ks, transform.position, Quaternion.identity, transform.parent);
		temp.GetComponent<AudioSource>().Play();
		Invoke("Stop", 0.5f);
		Vector3 temppos = ef0.transform.position;
		// The effect keeps the x and z of the chosen transform but is pinned to a fixed height of
		// y = -2.41.
		temppos.y = -2.41f;
		ef0.transform.position = temppos;
		ef0.GetComponent<ParticleSystem>().Play();
		current++;
		// Wraps the index to the start: with three transforms, current runs 0, 1, 2, 0.
		if(current >= kapljice.Length)
		{
			current = 0;
		}
	}

	private void Stop()
	{
		
	}

	public void ChangeToMain()
	{
		particle = mainParticle;
	}

	public void ChangeToSecond()
	{
		particle = secondParticle;
	}
}
