/*
 * Asset holding a magnet's range and power, created from the editor's Create menu.
 */
using UnityEngine;

[CreateAssetMenu]
public class MagnetStats : ScriptableObject
{
    public float range;
    public int power;
}
