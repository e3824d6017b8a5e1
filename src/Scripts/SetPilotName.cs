/*
 * Saves a pilot name to PlayerPrefs. Normally that is the text this label held at Awake, but when
 * the saved last level is 7 it is an entry picked at random from a fixed list.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPilotName : MonoBehaviour {

	string pilotName;
	Text txt;

	void Awake () {
		txt = GetComponent<Text>();
		pilotName = txt.text;
	}

	public void SavePilotName () {
		if ( PlayerPrefs.GetInt("LastLevel", 1) == 7 ) {
			string[] names =
				new string[] {"سرگرد بهرام نیک‌نام", "سرگرد کیوان آریانفر", "سروان داریوش مهرانی",
													"سرگرد سیاوش بهاری", "سرگرد سیاوش بهاری", "سروان آرش فرهمند",
										            "سرگرد کامران شایسته", "سرهنگ 2 پرویز نوروزی", "سروان فرهاد صدری" };
			PlayerPrefs.SetString("PilotName", names[Random.Range(0,names.Length)]);
		} else {
			PlayerPrefs.SetString("PilotName", pilotName);
		}
	}

}
