/*
 * Marks the escort row completed whenever a level completes, because an escort death sends
 * GameController to game over instead. The first time, it saves 1 under the scene's build index
 * plus "_EscortObjective".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EscortStatus : MonoBehaviour {
	
	public Sprite escortCompeleted;
	private Image imgEscortStatus;

	private void OnEnable() {
		GameController.OnLevelComplete += LevelCompelete;
	}

	private void OnDisable() {
		GameController.OnLevelComplete -= LevelCompelete;
	}

	private void Awake() {
		imgEscortStatus = GetComponent <Image>();
	}

	private void LevelCompelete() {
		imgEscortStatus.sprite = escortCompeleted;
		imgEscortStatus.color = Color.yellow;
		if(PlayerPrefs.GetInt(SceneManager.GetActiveScene().buildIndex.ToString() + "_EscortObjective", 0) != 1) {
			PlayerPrefs.SetInt(SceneManager.GetActiveScene().buildIndex.ToString() + "_EscortObjective", 1);
		}	
	} 
}
