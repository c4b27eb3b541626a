/*
 * Stores named GameObject entries with counts in a ScriptableObject asset created from the
 * editor's Create menu.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Pool
{
    public string name;
    public GameObject obj;
    public int count = 0;
}

[CreateAssetMenu]
public class PoolData : ScriptableObject
{
    public List<Pool> listPool = new List<Pool>();
}
