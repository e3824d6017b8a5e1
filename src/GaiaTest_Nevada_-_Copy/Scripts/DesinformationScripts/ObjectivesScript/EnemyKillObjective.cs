using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu]
public class EnemyKillObjective : Objective {

	//There should be 0.8 % less objective checking becouse some times enemy dies after takeoff but you see player has success.
	public float percent;
	private string saveWord = "_KillObjective";
	public override bool Evaluate() {
		Debug.Log (ObjectiveManager.Instance.DestroyedEnemyPercent()+ " percent of enemies killed");
		if(PlayerPrefs.GetInt(SceneManager.GetActiveScene().buildIndex.ToString() + saveWord, 0) == 0) {
			// This compares the raw float, while EnemyKillStatus rounds up first. At 69.2% with
			// both thresholds set to 70, the status shows 70 and passes, but this returns false.
			return ObjectiveManager.Instance.DestroyedEnemyPercent() >= percent;
		} else {
			return true;
		}
	}
}
