/*
 * Editor-created asset of upgrade tables for missiles, main cannon, magnet and health. Each array
 * starts with six entries.
 */
using UnityEngine;

[CreateAssetMenu]
public class UpgradeStats : ScriptableObject
{
    public float[] missileIntervals    = new float[6];
    public int[]   missileDamages      = new int[6];
    public float[] mainCannonIntervals = new float[6];
    public int[]   mainCannonDamages   = new int[6];
    public float[] magnetRanges        = new float[6];
    public int[]   magnetPowers        = new int[6];
    public int[]   healthUpgrades      = new int[6];
}
