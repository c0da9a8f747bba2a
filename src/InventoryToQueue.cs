/*
 * Keeps a two-row queue of units that the player fills by spending coins and then sends into the
 * level as a wave. OnButtonPress routes each UI press by the button's tag. Unit buttons call
 * AddPlayerToQueue, which writes a unit code into the first empty slot of q1 or q2 on the shared
 * InventoryManager. The undo button calls UndoUnit, which empties the most recently filled slot
 * and refunds its cost. The charge button starts SendUnitsCoroutine, which spawns q1's units one
 * per second and then moves q2 forward into q1. Slots hold 9999 when empty and 0 to 5 otherwise,
 * and each code selects one of six prefabs whose PlayerUnitControl data supplies the cost.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryToQueue : MonoBehaviour
{

    /// <summary>
    /// Found in Awake by the InventoryManager tag. Its q1 and q2 code arrays and the matching
    /// q1Images and q2Images arrays are the queue state this class reads and writes.
    /// </summary>
    public InventoryManager im;
    [SerializeField]
    public int playerCoins = 0;
    private bool undoable = true;
    /// <summary>
    /// Set by the switch in AddPlayerToQueue from the chosen prefab's playerUnitData.
    /// </summary>
    private int unitCost;
    [SerializeField]
    public PathWayGenerator pathwayScript;
    /// <summary>
    /// Parent for spawned units. It is found by name in Awake and moved by Update onto the hex of
    /// the first waypoint.
    /// </summary>
    public Transform playerStartPos;
    public GameObject GameManager;
    /// <summary>
    /// Frames counted by Update, used only to delay placing the spawn point.
    /// </summary>
    private int counter;
    public GameObject start;
    /// <summary>
    /// Set true by the charge button before the coroutine starts and cleared at its end. While
    /// true, OnButtonPress ignores every queue action.
    /// </summary>
    public bool sendingUnits;
    private int undoTypeInt;
    /// <summary>
    /// Prefab matching the code in the slot being undone. Its cost is what gets refunded.
    /// </summary>
    private GameObject undoType;
    public TextMeshProUGUI coins;
    private Image img;

    

    private void Awake()
    {
        // FindGameObjectWithTag returns null when nothing has the tag, and GetComponent then
        // throws, so the scene needs an object tagged InventoryManager.
        im = GameObject.FindGameObjectWithTag("InventoryManager").GetComponent<InventoryManager>();
        playerStartPos = GameObject.Find("TemporaryPlayerStartPos").transform;
    }
    private void Start()
    {
        img = GetComponent<Image>();
        sendingUnits = false;
    }
    private void Update()
    {
        counter = counter + 1;
        if (counter > 3)
        {
            // From the fourth frame on, every frame moves the spawn point to the hex named after
            // the first waypoint. This relies on the hex_x_y names MapGenerator gives its tiles,
            // e.g. a waypoint at (4, 7) looks up hex_4_7.
            playerStartPos.position = GameObject.Find("hex_" + start.GetComponent<PathWayGenerator>().waypointCoordinates[0].x + "_" + start.GetComponent<PathWayGenerator>().waypointCoordinates[0].y).transform.position;
        }
    }
    /// <summary>
    /// Unity UI entry point for every queue button. The tag picks the action and, for unit buttons,
    /// the name carries the unit code.
    /// </summary>
    public void OnButtonPress(Button button)
    {//when a button is pressed
        if (!sendingUnits)
        {
            if (button.CompareTag("Undo") && undoable)
            {//undo button
                UndoUnit();

            }
            else if (button.CompareTag("UnitButton"))
            {//inventory buttons
                // Only a positive balance is checked here. The exact cost check happens inside
                // AddPlayerToQueue.
                if (playerCoins > 0)
                {
                    AddPlayerToQueue(button);
                    undoable = true;
                }
               
            }
            else if (button.CompareTag("Charge") && im.q1[0] != 9999)
            {
                // Charge needs the first q1 slot filled. The flag is set before the coroutine
                // starts, so presses during the wave are ignored.
                sendingUnits = true;
                SendUnits();
                undoable = true;
            }
        }
        

        // Refreshed on every press, including ignored ones, so the label also shows coins changed
        // elsewhere, such as refunds added by Movement.
        coins.text = playerCoins.ToString();

    }
    /// <summary>
    /// Walks q1 and then q2 as one index range, finds the first empty slot and clears the slot just
    /// before it, refunding that unit. Slots fill front to back, so that slot holds the latest
    /// unit. With both queues of length 5: three units in q1 stop at i = 3 and clear q1[2]; a full
    /// q1 with an empty q2 stops at i = 5 and clears q1[4]; two units in q2 stop at i = 7 and clear
    /// q2[1]; two full queues reach i = 9 and clear q2[4].
    /// </summary>
    public void UndoUnit()
    {
        // An empty first slot means nothing is queued, so nothing happens. This check also keeps i
        // - 1 from reaching -1 in the first branch.
        if (im.q1[0] != 9999)
        {
            for (int i = 0; i < im.q1.Length + im.q2.Length; i++)
            {//checks for values in queue 1
                if (i < im.q1.Length && im.q1[i] == 9999)
                {
                    undoTypeInt = im.q1[i - 1];
                    switch (undoTypeInt)
                    {
                        case 0:
                            undoType = im.bishopPrefab;
                            break;
                        case 1:
                            undoType = im.rookPrefab;
                            break;
                        case 2:
                            undoType = im.queenPrefab;
                            break;
                        case 3:
                            undoType = im.kingPrefab;
                            break;
                        case 4:
                            undoType = im.knightPrefab;
                            break;
                        case 5:
                            undoType = im.pawnPrefab;
                            break;
                        case 9999:
                            print("no unit in queue 1 at position " + (i - 1) + " to undo");
                            break;
                    }

                    im.q1[i - 1] = 9999;
                    im.q1Images[i - 1].sprite = im.defaultQueueImage;
                    // The refund reads the same prefab cost that AddPlayerToQueue charged.
                    playerCoins += undoType.GetComponent<PlayerUnitControl>().playerUnitData.unitCost;
                    break;
                   
                }
                else if (i >= im.q1.Length)
                {
                    
                    // Reached only at i == q1.Length with q2 empty, so the latest unit sits in
                    // q1's last slot.
                    if (im.q2[i - im.q1.Length] == 9999 && i < im.q1.Length + 1)
                    {
                        undoTypeInt = im.q1[i - 1];
                        switch (undoTypeInt)
                        {
                            case 0:
                                undoType = im.bishopPrefab;
                                break;
                            case 1:
                                undoType = im.rookPrefab;
                                break;
                            case 2:
                                undoType = im.queenPrefab;
                                break;
                            case 3:
                                undoType = im.kingPrefab;
                                break;
                            case 4:
                                undoType = im.knightPrefab;
                                break;
                            case 5:
                                undoType = im.pawnPrefab;
                                break;
                            case 9999:
                                print("no unit in queue 1 at position " + (i - 1) + " to undo");
                                break;
                        }
                        im.q1[i - 1] = 9999;
                        im.q1Images[i - 1].sprite = im.defaultQueueImage;
                        playerCoins += undoType.GetComponent<PlayerUnitControl>().playerUnitData.unitCost;
                        break;

                    }
                    else if (im.q2[i - im.q1.Length] == 9999 && i >= im.q1.Length + 1)
                    {
                        // The first empty q2 slot sits past index 0, so the latest unit is at i -
                        // q1.Length - 1.
                        undoTypeInt = im.q2[i - im.q1.Length - 1];
                        switch (undoTypeInt)
                        {
                            case 0:
                                undoType = im.bishopPrefab;
                                break;
                            case 1:
                                undoType = im.rookPrefab;
                                break;
                            case 2:
                                undoType = im.queenPrefab;
                                break;
                            case 3:
                                undoType = im.kingPrefab;
                                break;
                            case 4:
                                undoType = im.knightPrefab;
                                break;
                            case 5:
                                undoType = im.pawnPrefab;
                                break;
                            case 9999:
                                print("no unit in queue 2 at position " + (i - im.q1.Length - 1) + " to undo");
                                break;
                        }
                        im.q2[i - im.q1.Length - 1] = 9999;
                        im.q2Images[i - im.q1.Length - 1].sprite = im.defaultQueueImage;
                        playerCoins += undoType.GetComponent<PlayerUnitControl>().playerUnitData.unitCost;
                        break;

                    }
                    else if (i == im.q1.Length + im.q2.Length - 1)
                    {
                        // Both queues are full, so the last q2 slot is the one undone.
                        undoTypeInt = im.q2[i - im.q1.Length];
                        switch (undoTypeInt)
                        {
                            case 0:
                                undoType = im.bishopPrefab;
                                break;
                            case 1:
                                undoType = im.rookPrefab;
                                break;
                            case 2:
                                undoType = im.queenPrefab;
                                break;
                            case 3:
                                undoType = im.kingPrefab;
                                break;
                            case 4:
                                undoType = im.knightPrefab;
                                break;
                            case 5:
                                undoType = im.pawnPrefab;
                                break;
                            case 9999:
                                print("no unit in queue 2 at position " + (i - im.q1.Length - 1) + " to undo");
                                break;
                        }
                        im.q2[i - im.q1.Length] = 9999;
                        im.q2Images[i - im.q1.Length].sprite = im.defaultQueueImage;
                        playerCoins += undoType.GetComponent<PlayerUnitControl>().playerUnitData.unitCost;
                        break;
                    }
                }
            }
        }
       
    }
    /// <summary>
    /// Claims the first empty slot across q1 and then q2, and writes the unit code parsed from the
    /// button's name. It then looks up that unit's cost. If the balance covers the cost, the slot's
    /// icon takes the button's sprite and the cost is deducted. Otherwise the slot is set back to
    /// 9999. Both branches break, so only the first empty slot is tried, and nothing changes when
    /// both queues are full. A name that is not an integer makes int.Parse throw a FormatException.
    /// </summary>
    public void AddPlayerToQueue(Button button) {
        for (int i = 0; i < im.q1.Length + im.q2.Length; i++)
        {//checks for values in queue 1
            if (i < im.q1.Length && im.q1[i] == 9999)
            {//displays correct unit icon from inventory
                im.q1[i] = int.Parse(button.name);
                print(button.name);
                switch (im.q1[i])
                {
                    case 0:
                        unitCost = im.bishopPrefab.GetComponent<PlayerUnitControl>().playerUnitData.unitCost;
                        break;
                    case 1:
                        unitCost = im.rookPrefab.GetComponent<PlayerUnitControl>().playerUnitData.unitCost;
                        break;
                    case 2:
                        unitCost = im.queenPrefab.GetComponent<PlayerUnitControl>().playerUnitData.unitCost;
                        break;
                    case 3:
                        unitCost = im.kingPrefab.GetComponent<PlayerUnitControl>().playerUnitData.unitCost;
                        break;
                    case 4:
                        unitCost = im.knightPrefab.GetComponent<PlayerUnitControl>().playerUnitData.unitCost;
                        break;
                    case 5:
                        unitCost = im.pawnPrefab.GetComponent<PlayerUnitControl>().playerUnitData.unitCost;
                        break;
                    case 9999:
                        print("no unit in queue 1 at position " + i + " ");break;
                    default:
                        print("unitCost: " + unitCost);break;
                }
                // Example: with 5 coins, a cost of 3 leaves 2, while a cost of 6 refuses the unit
                // and empties the slot again.
                if (playerCoins >= unitCost)
                {
                    im.q1Images[i].sprite = button.GetComponent<Image>().sprite;
                    playerCoins -= unitCost;
                    break; 
                }
                else
                {
                    im.q1[i] = 9999;
                    break;
                }
            }
            else if (i >= im.q1.Length && im.q2[i - im.q1.Length] == 9999)
            {
                // i - q1.Length maps the combined index into q2. With a q1 of length 5, i = 6 is
                // q2[1].
                im.q2[i-im.q1.Length] = int.Parse(button.name);
                switch (im.q2[i - im.q1.Length])
                {
                    case 0:
                        unitCost = im.bishopPrefab.GetComponent<PlayerUnitControl>().playerUnitData.unitCost;
                        break;
                    case 1:
                        unitCost = im.rookPrefab.GetComponent<PlayerUnitControl>().playerUnitData.unitCost;
                        break;
                    case 2:
                        unitCost = im.queenPrefab.GetComponent<PlayerUnitControl>().playerUnitData.unitCost;
                        break;
                    case 3:
                        unitCost = im.kingPrefab.GetComponent<PlayerUnitControl>().playerUnitData.unitCost;
                        break;
                    case 4:
                        unitCost = im.knightPrefab.GetComponent<PlayerUnitControl>().playerUnitData.unitCost;
                        break;
                    case 5:
                        unitCost = im.pawnPrefab.GetComponent<PlayerUnitControl>().playerUnitData.unitCost;
                        break;
                    case 9999:
                        print("no unit in queue 2 at position " + i + " "); break;
                    default:
                        print("unitCost: " + unitCost); break;
                }
                if (playerCoins >= unitCost)
                {
                    playerCoins -= unitCost;
                    im.q2Images[i - im.q1.Length].sprite = button.GetComponent<Image>().sprite;
                    break;
                }
                else
                {
                    im.q2[i - im.q1.Length] = 9999;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Spawns one wave. Each q1 slot in turn becomes a unit under playerStartPos and is then
    /// emptied along with its icon. A one-second wait follows every slot, empty ones included, so a
    /// wave always lasts q1.Length seconds. Afterwards q2 moves into q1 and sendingUnits is
    /// cleared, which lets the buttons work again.
    /// </summary>
    private IEnumerator SendUnitsCoroutine()
    {
        print("send units");
        print("sendingUnits = " + sendingUnits);
        // GameControl's wave counter advances once per charge, before any unit spawns.
        GameManager.GetComponent<GameControl>().currentWave++;
        for (int i = 0; i < im.q1.Length; i++)
        {
                        switch (im.q1[i])
                        {
                            case 0:
                                // Instantiate with a parent places the unit under playerStartPos,
                                // positioned relative to it, so it starts where Update last moved
                                // the spawn point.
                                Instantiate(im.bishopPrefab, playerStartPos);
                                break;
                            case 1:
                Instantiate(im.rookPrefab, playerStartPos);
                break;
                            case 2:
                Instantiate(im.queenPrefab, playerStartPos);
                break;
                            case 3:
                Instantiate(im.kingPrefab, playerStartPos);
                break;
                            case 4:
                Instantiate(im.knightPrefab, playerStartPos);
                break;
                            case 5:
                Instantiate(im.pawnPrefab, playerStartPos);
                break;
                            case 9999:
                                print("no unit in queue 1 at position " + i + " to instantiate");
                break;
                            default:
                                print("unknown unit value in queue 1 at position " + i);
                break;
                        }
            im.q1[i] = 9999;
            im.q1Images[i].sprite = im.defaultQueueImage;
            yield return new WaitForSeconds(1);
        }
        
        // Overwrites the front of q1. If q2 is shorter than q1, the tail slots of q1 stay empty.
        im.q2.CopyTo(im.q1, 0);
        // The sprites follow the codes that CopyTo moved. CopyTo throws if q2 is longer than q1,
        // and this loop needs q1Images to have at least q2.Length entries.
        for (int i = 0; i < im.q2.Length; i++)
        {
            im.q2[i] = 9999;
            im.q1Images[i].sprite = im.q2Images[i].sprite;
            im.q2Images[i].sprite = im.defaultQueueImage;
        }
        sendingUnits = false;
        print("sendingUnits = " + sendingUnits);
    }

    public void SendUnits()
    {
        // Starts the coroutine and returns at once. The wave then runs over the following frames.
        StartCoroutine(SendUnitsCoroutine());
    }
}
