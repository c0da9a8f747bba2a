/*
 * Defines a data asset, created from the Create menu, holding one player unit's name, health,
 * speed, cost, placement delay, finish damage multiplier and damage.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerUnitData", menuName = "ScriptableObjects/Player Unit", order = 1)]
public class PlayerUnitScriptableObjectMaker : ScriptableObject

{   

   
    public string unitName;
    public float health;
    public float moveSpeed;
    public int unitCost;
    public float unitPlacementDelay;
    public float finishDamageMultiplier;

    public float damage;



}
