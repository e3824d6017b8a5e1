/*
 * Fills in the no-damage row of the end screen. On level complete it shows the player's remaining
 * health as a percentage and, at 100 %, saves 1 under the scene's build index plus
 * "_NoDamageObjective". Game over always shows "0" and the failed sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NoDamageStatus : MonoBehaviour {

	public Sprite NoDamageCompeleted;
	public Sprite NoDamageFailed;

	private Image imgNoDamageStatus;
	private Text txtDamagePercent;

	private void OnDisable() {
		GameController.OnLevelComplete -= LevelCompelete;
		GameController.OnGameOver -= Gameover;
	}

	/// <summary>
	/// The references are fetched on each enable, after subscribing, and are used only when a
	/// level-end event fires.
	/// </summary>
	private void OnEnable () {
		GameController.OnLevelComplete += LevelCompelete;
		GameController.OnGameOver += Gameover;

		imgNoDamageStatus = GetComponent <Image>();
		txtDamagePercent = transform.GetChild (0).GetComponent <Text> ();
	}

	private void LevelCompelete() {
		if(PlayerPrefs.GetInt(SceneManager.GetActiveScene().buildIndex.ToString() + "_NoDamageObjective", 0) == 1) {
			txtDamagePercent.enabled = false;
			imgNoDamageStatus.sprite = NoDamageCompeleted;
			imgNoDamageStatus.color = Color.yellow;
		} else {
			// Health is rounded up and only exactly 100 passes. A ratio of 0.995 becomes 99.5,
			// rounds up to 100 and also counts as no damage.
			int tempPercent = Mathf.CeilToInt(PlayerDamageable.Instance.GetHpRatio()*100);
			txtDamagePercent.text = tempPercent.ToString () + " %";
			if(tempPercent == 100) {
				PlayerPrefs.SetInt(SceneManager.GetActiveScene().buildIndex.ToString() + "_NoDamageObjective", 1);
				imgNoDamageStatus.sprite = NoDamageCompeleted;
				imgNoDamageStatus.color = Color.yellow;
				txtDamagePercent.color = Color.yellow;
			} else {
				imgNoDamageStatus.sprite = NoDamageFailed;
			}
		}
	} 

	private void Gameover() {
		txtDamagePercent.text = "0";
		imgNoDamageStatus.sprite = NoDamageFailed;
	}
}
