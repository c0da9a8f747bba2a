/*
 * A serializable container for a list of Rules objects.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RuleList 
{
    public List<Rules> ruleList;
}
