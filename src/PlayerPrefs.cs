/*
 * Wraps Unity's PlayerPrefs in static methods of the same names, and records each key written
 * through SetFloat, SetInt or SetString in a shared list, with a type code of 1, 2 or 3.
 * SacuvajCeluListu persists that list as numbered "LISTA" entries, UcitajListu rebuilds it from
 * them, and DeleteAll uses it to remove only the keys it recorded. Get, HasKey and DeleteKey pass
 * straight through to Unity.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class PrefsPodatak
{
	public string key;
	public int tip;
}

public class PlayerPrefs : MonoBehaviour
{
	static public void UcitajListu()
	{
		// Empties the list first, so reloading does not append duplicates.
		listaItemaPrefs.RemoveRange(0,listaItemaPrefs.Count);
		// Reads LISTA0, LISTA1 and so on, and stops at the first missing index.
		for(int i = 0; HasKey("LISTA" + i.ToString()); i++)
		{
			string tekst = UnityEngine.PlayerPrefs.GetString("LISTA"+i.ToString());
			string[] razdvajanje = tekst.Split(new string[] {"###"}, StringSplitOptions.None);

			PrefsPodatak podatak = new PrefsPodatak();
			// An entry such as "score###2" gives key "score" and type 2. Text without "###" has no
			// element at index 1.
			podatak.tip = int.Parse(razdvajanje[1]);
			podatak.key = razdvajanje[0];
			listaItemaPrefs.Add(podatak);
		}
	}

	static public void SacuvajCeluListu()
	{
		for(int i = 0; i< listaItemaPrefs.Count;i++)
		{
			// Only indexes below the current Count are written. Each entry is the key and the type
			// code joined by "###".
			UnityEngine.PlayerPrefs.SetString("LISTA"+i.ToString(),listaItemaPrefs[i].key +"###"+ listaItemaPrefs[i].tip.ToString());
		}
	}

	static public List<PrefsPodatak>  listaItemaPrefs = new List<PrefsPodatak>();

	static public void Save()
	{
		UnityEngine.PlayerPrefs.Save();
	}

	/// <summary>
	/// Returns true if any entry's key equals kljuc. The scan continues past a match.
	/// </summary>
	static public bool ProveriKljuc(string kljuc)
	{
		bool vracanje = false;
		for(int i=0; i<listaItemaPrefs.Count;i++)
		{
            if (listaItemaPrefs[i].key == kljuc)
			{
				vracanje = true;

			}
		}
		return vracanje;
	}

	static public void SetFloat(string key, float value) 
	{
		PrefsPodatak pod = new PrefsPodatak();
		pod.tip=1;
		pod.key = key;

		// A key is recorded only once, so its type code comes from the first Set call that used
		// it.
		if(!ProveriKljuc(key))
			listaItemaPrefs.Add(pod);

		UnityEngine.PlayerPrefs.SetFloat(key,value);
	}

	static public void SetInt(string key, int value) 
	{
		PrefsPodatak pod = new PrefsPodatak();
		pod.tip=2;
		pod.key = key;
		if(!ProveriKljuc(key))
			listaItemaPrefs.Add(pod);

		UnityEngine.PlayerPrefs.SetInt(key,value);

	}

	static public void SetString(string key, string value) 
	{
		PrefsPodatak pod = new PrefsPodatak();
		pod.tip=3;
		pod.key = key;

		if(!ProveriKljuc(key))
			listaItemaPrefs.Add(pod);

		UnityEngine.PlayerPrefs.SetString(key,value);
	}

	static public void StampajListu()
	{
	}

	static public float GetFloat(string key) 
	{
		return UnityEngine.PlayerPrefs.GetFloat(key);
	}

	static public int GetInt(string key) 
	{
		return UnityEngine.PlayerPrefs.GetInt(key);
	}

	static public string GetString(string key) 
	{
		return UnityEngine.PlayerPrefs.GetString(key);
	}

	static public float GetFloat(string key, float value) 
	{
		return UnityEngine.PlayerPrefs.GetFloat(key, value);
	}

	static public int GetInt(string key, int value) 
	{
		return UnityEngine.PlayerPrefs.GetInt(key, value);
	}

	static public string GetString(string key, string value) 
	{
		return UnityEngine.PlayerPrefs.GetString(key, value);
	}

	static public bool HasKey(string key) 
	{
		return UnityEngine.PlayerPrefs.HasKey(key);
	}

	static public void DeleteKey(string key) 
	{
		UnityEngine.PlayerPrefs.DeleteKey(key);
	}

	/// <summary>
	/// Removes each tracked key and the LISTA entry at the same index, then empties the list. Keys
	/// written straight to UnityEngine.PlayerPrefs are left.
	/// </summary>
	static public void DeleteAll() 
	{
		for(int i = 0; i< listaItemaPrefs.Count;i++)
		{
            UnityEngine.PlayerPrefs.DeleteKey(listaItemaPrefs[i].key);
            PlayerPrefs.DeleteKey("LISTA"+i);
			

		}
        PlayerPrefs.listaItemaPrefs.Clear();
	}
}
