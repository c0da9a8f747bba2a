using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable so that the prefab list can be edited in the inspector.
/// </summary>
[System.Serializable]
public class Rules 
{

    public List<GameObject> rules;

    
}
