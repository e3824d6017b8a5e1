/*
 * Passes once this scene's saved no-damage flag is 1; otherwise it passes only if ObjectiveManager
 * recorded no player damage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu]
public class NoDamageObjective : Objective {
	 
	private string saveWord = "_NoDamageObjective";
	public override bool Evaluate() {
		if(PlayerPrefs.GetInt(SceneManager.GetActiveScene().buildIndex.ToString() + saveWord, 0) == 0) {
			return !ObjectiveManager.Instance.HasTakenDamage();
		} else {
			return true;
		}
	}
}
