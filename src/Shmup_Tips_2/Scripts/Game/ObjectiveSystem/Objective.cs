/*
 * Base for objective assets; each subclass decides pass or fail in Evaluate.
 */
using UnityEngine;

public abstract class Objective : ScriptableObject {

	public abstract bool Evaluate();
}
