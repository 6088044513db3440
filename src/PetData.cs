/*
 * Holds one pet's saved state: Unity serializes the private fields, and callers read them through
 * properties, while only this assembly can change availability.
 */
using System;
using UnityEngine;

/// <summary>
/// One pet's saved state; levels start at 1.
/// </summary>
[Serializable]
public class PetData
{
    [SerializeField]
    private bool available;
    [SerializeField]
    private int level = 1;

    public bool Available
    {
        get
        {
            return available;
        }
        internal set
        {
            available = value;
        }
    }

    /// <summary>
    /// Read-only: nothing in this class changes level after it is set.
    /// </summary>
    public int Level
    {
        get
        {
            return level;
        }
    }
}
