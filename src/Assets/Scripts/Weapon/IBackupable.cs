/*
 * Declares paired Backup and Restore methods, each taking a UnityEngine.Object.
 */
using UnityEngine;

public interface IBackupable
{
    void Backup(Object obj);
    void Restore(Object obj);
}
