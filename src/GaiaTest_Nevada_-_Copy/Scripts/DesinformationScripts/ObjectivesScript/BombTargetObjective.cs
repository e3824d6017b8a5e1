/*
 * Passes once this scene's saved bomb flag is 1; otherwise it passes when the bombed count equals
 * the total target count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu]
public class BombTargetObjective : Objective {

	private string saveWord = "_BombObjective";
	public override bool Evaluate () {
		if(PlayerPrefs.GetInt(SceneManager.GetActiveScene().buildIndex.ToString() + saveWord, 0) == 0) {
			return ObjectiveManager.Instance.TotalBombTargetCount() == ObjectiveManager.Instance.BombedTargetCount();
		} else {
			return true;
		}
	}
}
