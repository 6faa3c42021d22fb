using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class LanguageInfo : ScriptableObject, ISerializationCallbackReceiver {
	public List<LanguageSet> infos;
	public Dictionary<string, string> dic;

	public void OnBeforeSerialize () {
		// Rebuilt from infos on every serialize and deserialize; a repeated key keeps the last value.
		this.dic = new Dictionary<string, string> ();
		foreach (LanguageSet ls in this.infos) {
			this.dic[ls.key] = ls.value;
		}
	}

	public void OnAfterDeserialize () {
		this.dic = new Dictionary<string, string> ();
		foreach (LanguageSet ls in this.infos) {
			this.dic[ls.key] = ls.value;
		}
	}
}
