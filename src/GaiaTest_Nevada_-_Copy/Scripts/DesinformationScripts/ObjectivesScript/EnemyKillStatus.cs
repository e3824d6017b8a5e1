/*
 * Fills in the enemy-kill row of the end screen on level complete or game over, comparing the
 * killed percentage from ObjectiveManager with percent (default 70). A pass at level complete
 * saves 1 under the scene's build index plus "_KillObjective", the key EnemyKillObjective checks.
 * Game over only displays the result.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EnemyKillStatus : MonoBehaviour {

	public int percent = 70;

	public Sprite percentageCompeleted;
	public Sprite percentageFailed;

	private Image imgEnemyKillStatus;
	private Text txtEnemyKillStatus;

	private void OnDisable() {
		GameController.OnLevelComplete -= LevelCompelete;
		GameController.OnGameOver -= Gameover;
	}

	/// <summary>
	/// The components are fetched here, on every enable, rather than in Awake; the handlers only
	/// run later, at the end of the level.
	/// </summary>
	private void OnEnable () {
		GameController.OnLevelComplete += LevelCompelete;
		GameController.OnGameOver += Gameover;

		imgEnemyKillStatus = GetComponent <Image>();
		txtEnemyKillStatus = transform.GetChild (0).GetComponent <Text> ();
	}

	private void LevelCompelete() {
		if(PlayerPrefs.GetInt(SceneManager.GetActiveScene().buildIndex.ToString() + "_KillObjective", 0) == 1) {
			txtEnemyKillStatus.enabled = false;
			imgEnemyKillStatus.sprite = percentageCompeleted;
			imgEnemyKillStatus.color = Color.yellow;
		} else {
			// The percentage is rounded up before the comparison, so 69.2 shows and counts as 70
			// and meets the default threshold.
			int tempPercent = Mathf.CeilToInt(ObjectiveManager.Instance.DestroyedEnemyPercent());
			txtEnemyKillStatus.text = tempPercent.ToString () + " %";
			if(tempPercent >= percent) {
				PlayerPrefs.SetInt(SceneManager.GetActiveScene().buildIndex.ToString() + "_KillObjective", 1);
				imgEnemyKillStatus.sprite = percentageCompeleted;
				imgEnemyKillStatus.color = Color.yellow;
				txtEnemyKillStatus.color = Color.yellow;
			} else {
				imgEnemyKillStatus.sprite = percentageFailed;
			}
		}
	} 

	private void Gameover() {
		int tempPercent = Mathf.CeilToInt(ObjectiveManager.Instance.DestroyedEnemyPercent());
		txtEnemyKillStatus.text = tempPercent.ToString () + " %";
		if(tempPercent >= percent) {
			imgEnemyKillStatus.sprite = percentageCompeleted;
		} else {
			imgEnemyKillStatus.sprite = percentageFailed;
		}
	}
}
