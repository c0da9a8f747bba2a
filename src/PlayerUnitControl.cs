/*
 * Copies a unit's stats from its assigned data asset into per-instance fields on Start. It then
 * destroys the unit once health is zero or below and gives the first EnemyAI found five coins.
 */
using UnityEngine;

public class PlayerUnitControl : MonoBehaviour

{   

    public PlayerUnitScriptableObjectMaker playerUnitData;
    public GameObject unit;
    public string unitName;
    public float health;
    public float unitCost;
    public float moveSpeed;
    public float unitPlacementDelay;
    public float damage;

    public bool isButton = false;
    
    

    // Start is called before the first frame update
    void Start()
    {

        unit = this.gameObject;
        unitName = playerUnitData.unitName;
        health = playerUnitData.health;
        unitCost = playerUnitData.unitCost;
        moveSpeed = playerUnitData.moveSpeed;
        unitPlacementDelay = playerUnitData.unitPlacementDelay;
        damage = playerUnitData.damage;

    }

    // Update is called once per frame
    void Update()
    {
        // Objects with isButton set are exempt from this check at any health.
        if (health <= 0 && isButton == false)
        {
            FindObjectOfType<EnemyAI>().enemyCoins += 5;
            Destroy(gameObject);
        }
    }
}
