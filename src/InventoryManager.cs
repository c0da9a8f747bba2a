/*
 * Sets up the unit inventory UI at start. It creates two queues of queueSize slots, each slot set
 * to 9999. It fills six rows of text labels with the cost, health, move speed and finish damage
 * multiplier of six unit prefabs, taken from each prefab's PlayerUnitControl data.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// All the work happens in Start, so the labels show the prefab values at scene load and are not
/// refreshed afterwards.
/// </summary>
public class InventoryManager : MonoBehaviour
{
    public GameObject[] inventory;
    /// <summary>
    /// This sets the length of both q1 and q2 and is read only in Start, so changing it later does
    /// not resize them.
    /// </summary>
    public int queueSize = 6;

    public int inventorySize = 7;
    public int[] q1;
    public int[] q2;

    //UI
    public GameObject bishopPrefab;
    public GameObject rookPrefab;
    public GameObject queenPrefab;
    public GameObject kingPrefab;
    public GameObject knightPrefab;
    public GameObject pawnPrefab;

    /// <summary>
    /// These are the labels for row zero, filled from the bishop prefab. Rows one to five follow
    /// the order rook, queen, king, knight, pawn.
    /// </summary>
    public TextMeshProUGUI zeroUnitCost;
    public TextMeshProUGUI zeroHealth;
    public TextMeshProUGUI zeroMoveSpeed;
    public TextMeshProUGUI zeroDamageMult;

    public TextMeshProUGUI oneUnitCost;
    public TextMeshProUGUI oneHealth;
    public TextMeshProUGUI oneMoveSpeed;
    public TextMeshProUGUI oneDamageMult;

    public TextMeshProUGUI twoUnitCost;
    public TextMeshProUGUI twoHealth;
    public TextMeshProUGUI twoMoveSpeed;
    public TextMeshProUGUI twoDamageMult;

    public TextMeshProUGUI threeUnitCost;
    public TextMeshProUGUI threeHealth;
    public TextMeshProUGUI threeMoveSpeed;
    public TextMeshProUGUI threeDamageMult;

    public TextMeshProUGUI fourUnitCost;
    public TextMeshProUGUI fourHealth;
    public TextMeshProUGUI fourMoveSpeed;
    public TextMeshProUGUI fourDamageMult;

    public TextMeshProUGUI fiveUnitCost;
    public TextMeshProUGUI fiveHealth;
    public TextMeshProUGUI fiveMoveSpeed;
    public TextMeshProUGUI fiveDamageMult;

    public Image[] q1Images;
    public Image[] q2Images;

    public Sprite defaultQueueImage; // this will be the "on deck" image

    public GameObject canvas;


    // Start is called before the first frame update
    void Start()
    {
        //slot related code 
        q1 = new int[queueSize];
        // Both arrays are sized from queueSize before the loop, so indexing q2 by q1.Length stays
        // in range.
        q2 = new int[queueSize];
        for(int i = 0; i < q1.Length; i++)
        {
            // Every slot in both queues starts at 9999 rather than the default 0.
            q1[i] = 9999;
            q2[i] = 9999;
        }

        //stats

        zeroUnitCost.text = bishopPrefab.GetComponent<PlayerUnitControl>().playerUnitData.unitCost.ToString();
        // Values are read from the prefab assets, so the labels show configured stats, not those
        // of any unit placed in the scene.
        zeroHealth.text = bishopPrefab.GetComponent<PlayerUnitControl>().playerUnitData.health.ToString();
        zeroMoveSpeed.text = bishopPrefab.GetComponent<PlayerUnitControl>().playerUnitData.moveSpeed.ToString();
        // Numbers are converted with ToString, which uses the current culture's formatting.
        zeroDamageMult.text = bishopPrefab.GetComponent<PlayerUnitControl>().playerUnitData.finishDamageMultiplier.ToString();

        // A prefab without PlayerUnitControl or playerUnitData throws on the first line of its
        // row, and every label after that keeps its old text.
        oneUnitCost.text = rookPrefab.GetComponent<PlayerUnitControl>().playerUnitData.unitCost.ToString();
        oneHealth.text = rookPrefab.GetComponent<PlayerUnitControl>().playerUnitData.health.ToString();
        oneMoveSpeed.text = rookPrefab.GetComponent<PlayerUnitControl>().playerUnitData.moveSpeed.ToString();
        oneDamageMult.text = rookPrefab.GetComponent<PlayerUnitControl>().playerUnitData.finishDamageMultiplier.ToString();

        twoUnitCost.text = queenPrefab.GetComponent<PlayerUnitControl>().playerUnitData.unitCost.ToString();
        twoHealth.text = queenPrefab.GetComponent<PlayerUnitControl>().playerUnitData.health.ToString();
        twoMoveSpeed.text = queenPrefab.GetComponent<PlayerUnitControl>().playerUnitData.moveSpeed.ToString();
        twoDamageMult.text = queenPrefab.GetComponent<PlayerUnitControl>().playerUnitData.finishDamageMultiplier.ToString();

        threeUnitCost.text = kingPrefab.GetComponent<PlayerUnitControl>().playerUnitData.unitCost.ToString();
        threeHealth.text = kingPrefab.GetComponent<PlayerUnitControl>().playerUnitData.health.ToString();
        threeMoveSpeed.text = kingPrefab.GetComponent<PlayerUnitControl>().playerUnitData.moveSpeed.ToString();
        threeDamageMult.text = kingPrefab.GetComponent<PlayerUnitControl>().playerUnitData.finishDamageMultiplier.ToString();

        fourUnitCost.text = knightPrefab.GetComponent<PlayerUnitControl>().playerUnitData.unitCost.ToString();
        fourHealth.text = knightPrefab.GetComponent<PlayerUnitControl>().playerUnitData.health.ToString();
        fourMoveSpeed.text = knightPrefab.GetComponent<PlayerUnitControl>().playerUnitData.moveSpeed.ToString();
        fourDamageMult.text = knightPrefab.GetComponent<PlayerUnitControl>().playerUnitData.finishDamageMultiplier.ToString();

        fiveUnitCost.text = pawnPrefab.GetComponent<PlayerUnitControl>().playerUnitData.unitCost.ToString();
        fiveHealth.text = pawnPrefab.GetComponent<PlayerUnitControl>().playerUnitData.health.ToString();
        fiveMoveSpeed.text = pawnPrefab.GetComponent<PlayerUnitControl>().playerUnitData.moveSpeed.ToString();
        fiveDamageMult.text = pawnPrefab.GetComponent<PlayerUnitControl>().playerUnitData.finishDamageMultiplier.ToString();
    }
}
