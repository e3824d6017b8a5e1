/*
 * Fills in the bomb-target row of the end screen when GameController raises level complete or game
 * over. Progress is saved under the active scene's build index plus "_BombObjective", the same key
 * BombTargetObjective reads. Only a completed level writes that key; game over shows the count
 * without saving it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BombTargertStatus : MonoBehaviour {

	public Sprite bombsCompeleted;
	public Sprite bombsFailed;

	private Image imgBombsStatus;
	private Text txtBombsStatus;

	private void OnEnable() {
		GameController.OnLevelComplete += LevelCompelete;
		GameController.OnGameOver += Gameover;
	}

	private void OnDisable() {
		GameController.OnLevelComplete -= LevelCompelete;
		GameController.OnGameOver -= Gameover;
	}

	/// <summary>
	/// The Image and the first child's Text are cached here, before the handlers attached in
	/// OnEnable can run.
	/// </summary>
	private void Awake() {
		imgBombsStatus = GetComponent <Image>();
		txtBombsStatus = transform.GetChild (0).GetComponent <Text> ();
	}

	/// <summary>
	/// Once the key holds 1, the count is hidden and the row always shows completed. Otherwise the
	/// row shows bombed over total, e.g. "3 / 5". When the two counts match, including 0 / 0, the
	/// key is set to 1.
	/// </summary>
	private void LevelCompelete() {
		if(PlayerPrefs.GetInt(SceneManager.GetActiveScene().buildIndex.ToString() + "_BombObjective", 0) == 1) {
			txtBombsStatus.enabled = false;
			imgBombsStatus.sprite = bombsCompeleted;
			imgBombsStatus.color = Color.yellow;
		} else {
			// Bomb target
			int BombedTargets = ObjectiveManager.Instance.BombedTargetCount();
			int totalBombTargets = ObjectiveManager.Instance.TotalBombTargetCount();
			txtBombsStatus.text = BombedTargets.ToString () + " / " + totalBombTargets.ToString ();
			if(BombedTargets == totalBombTargets) {
				PlayerPrefs.SetInt(SceneManager.GetActiveScene().buildIndex.ToString() + "_BombObjective", 1);
				imgBombsStatus.sprite = bombsCompeleted;
				imgBombsStatus.color = Color.yellow;
				txtBombsStatus.color = Color.yellow;
			} else {
				imgBombsStatus.sprite = bombsFailed;
			}
		}
	} 

	private void Gameover() {
		int BombedTargets = ObjectiveManager.Instance.BombedTargetCount();
		int totalBombTargets = ObjectiveManager.Instance.TotalBombTargetCount();
		txtBombsStatus.text = BombedTargets.ToString () + " / " + totalBombTargets.ToString ();
		if(BombedTargets == totalBombTargets) {
			imgBombsStatus.sprite = bombsCompeleted;
		} else {
			imgBombsStatus.sprite = bombsFailed;
		}
	}
}
