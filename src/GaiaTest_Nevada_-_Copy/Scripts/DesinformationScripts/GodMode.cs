/*
 * Deactivates its object until the saved current level reaches finalLevelNumber.
 */
using UnityEngine;

public class GodMode : MonoBehaviour {

	public int finalLevelNumber = 7;

	void Start () {

		if(PlayerPrefs.GetInt("currentLevel",1) < finalLevelNumber) {
			gameObject.SetActive(false);
		}
	
	}
	

}
