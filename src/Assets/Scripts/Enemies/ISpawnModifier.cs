/*
 * Declares one method, Modify, which takes a GameObject and returns nothing.
 */
using UnityEngine;

public interface ISpawnModifier
{
    void Modify(GameObject spawn);
}
