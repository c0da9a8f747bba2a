/*
 * Manages a two-part unit queue held by an InventoryManager, where 9999 marks an empty slot and 0
 * to 5 pick the bishop, rook, queen, king, knight and pawn prefabs. Queue helpers fill the first
 * empty slot, in q1 then q2, and clear the last filled one, updating the matching slot images.
 * SendUnits starts a coroutine that advances the wave count, spawns every q1 unit at the player
 * start position, then shifts q2 into q1. On each frame after the third, the start position moves
 * to the first waypoint's hex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestInventtoryToQueue : MonoBehaviour
{

    public InventoryManager im;

    private float unitCost;

    [SerializeField]
    private int playerCoins = 20;

    [SerializeField]
    public PathWayGenerator pathwayScript;
    /// <summary>
    /// Needs an object tagged InventoryManager and one named TemporaryPlayerStartPos in the scene;
    /// if either is missing, the chained call throws.
    /// </summary>
    private void Awake()
    {
        im = GameObject.FindGameObjectWithTag("InventoryManager").GetComponent<InventoryManager>();
        playerStartPos = GameObject.Find("TemporaryPlayerStartPos").transform;
    }

    public Transform playerStartPos;

    public GameObject GameManager;
    public GameObject charge;
    public GameObject zero;
    public GameObject one;
    public GameObject two;
    public GameObject three;
    public GameObject four;
    public GameObject five;

    private int counter;
    // Start is called before the first frame update
    void Start()
    {
        img = GetComponent<Image>();
        sendingUnits = false;
    }

    public GameObject start;

    public bool sendingUnits = false;

    Image img;
    // Update is called once per frame
    void Update() {

        counter++;
        // Waits until after the third frame, by which time PathWayGenerator has run its build on
        // its second frame; from then on the start hex is found by name every frame.
        if (counter > 3)
        {

            playerStartPos.position = GameObject.Find("hex_" + start.GetComponent<PathWayGenerator>().waypointCoordinates[0].x.ToString() + "_" + start.GetComponent<PathWayGenerator>().waypointCoordinates[0].y.ToString()).transform.position;
        }
    }


    public void OnButtonPress()
    {
        if (!charge.GetComponent<InventoryToQueue>().sendingUnits == true)
        {
        }
    }

    /// <summary>
    /// Clears the slot just before the first empty one across q1 then q2, or the last q2 slot when
    /// all are full. For example, with three slots each, q1 full and q2 = [5, 9999, 9999], indices
    /// 1 to 3 find no match, then i = 4 sees q2[1] empty and clears q2[0].
    /// </summary>
    private void UndoUnit()
    {

        for (int i = 1; i < im.q1.Length + im.q2.Length; i++)
        {
            if (i < im.q1.Length)
            {
                if (im.q1[i] == 9999)
                {
                    im.q1[i-1] = 9999;
                    im.q1Images[i-1].sprite = im.defaultQueueImage;

                    break;
                }
            }

            if (i >= im.q1.Length)
            {
                if (im.q2[i-im.q1.Length] == 9999 && i < im.q1.Length + 1)
                {
                    im.q1[i - 1] = 9999;
                    im.q1Images[i - 1].sprite = im.defaultQueueImage;

                }




                    if (im.q2[i-im.q1.Length] == 9999 && i >= im.q1.Length + 1)
                {
                    im.q2[i - im.q1.Length - 1] = 9999;
                    im.q2Images[i - im.q1.Length - 1].sprite = im.defaultQueueImage;

                    break;
                }
                if (i == im.q1.Length + im.q2.Length - 1)
                {
                    im.q2[i - im.q1.Length] = 9999;
                    im.q2Images[i - im.q1.Length].sprite = im.defaultQueueImage;

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Parses the clicked button's name as the unit number, so that name must be an integer string
    /// or int.Parse throws.
    /// </summary>
    private void AddToQueue(GameObject buttonThatWasClicked)
    {

        for (int i = 0; i < im.q1.Length+im.q2.Length; i++)
        {
                if (i < im.q1.Length)
                {
                    if (im.q1[i] == 9999)
                    {
                        im.q1[i] = int.Parse(buttonThatWasClicked.name);
                        unitCost = im.bishopPrefab.GetComponent<PlayerUnitControl>().playerUnitData.unitCost;
                    }

                    im.q1Images[i].sprite = img.sprite;
                }

                if (i >= im.q1.Length && im.q2[i - im.q1.Length] == 9999)
                {

                    im.q2[i - im.q1.Length] = int.Parse(buttonThatWasClicked.name);
                    im.q2Images[i - im.q1.Length].sprite = img.sprite;



                    break;
                }
        }
    }

    /// <summary>
    /// Writes this object's name, parsed as a unit number, into the first empty slot, searching q1
    /// before q2, and shows this object's Image sprite there. When every slot is full, nothing
    /// changes.
    /// </summary>
    private void AddPlayerToQueue()
    {
        for (int i = 0; i < im.q1.Length + im.q2.Length; i++)
        {
            if (i < im.q1.Length)
            {
                if (im.q1[i] == 9999)
                {
                    im.q1[i] = int.Parse(this.gameObject.name);
                    // Looks up the cost in the data asset of the prefab that the number selects;
                    // other numbers only print a message.
                    switch(im.q1[i])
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
                            print("no unit in queue 1 at position " + i.ToString() + " to instantiate");
                            break;
                        default:
                            print("unitCost: " + unitCost.ToString());
                            break;
                    }

                    im.q1Images[i].sprite = img.sprite;

                    break;
                }
            }

            if (i >= im.q1.Length && im.q2[i - im.q1.Length] == 9999)
            {

                im.q2[i - im.q1.Length] = int.Parse(this.gameObject.name);
                im.q2Images[i - im.q1.Length].sprite = img.sprite;

                break;
            }

        }
    }

    /// <summary>
    /// Each q1 slot spawns its unit as a child of playerStartPos and is then emptied and reset to
    /// the default image. The 0.4 second wait runs per slot, empty or not, so five slots take 2
    /// seconds.
    /// </summary>
    IEnumerator SendUnitsCoroutine()
    {
        print("send units");
        print("sendingUnits = " + sendingUnits);

        GameManager.GetComponent<GameControl>().currentWave++;

        for (int i = 0; i < im.q1.Length; i++)
        {


            switch (im.q1[i])
            {
                case 0:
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
                    print("no unit in queue 1 at position " + i.ToString() + " to instantiate");
                    break;
                default:
                    print("unknown unit value in queue 1 at position " + i.ToString());
                    break;
            }

            im.q1[i] = 9999;
            im.q1Images[i].sprite = im.defaultQueueImage;

            yield return new WaitForSeconds(.4f);
        }

        // q1 must be at least as long as q2. Any q1 slots beyond q2's length stay empty.
        im.q2.CopyTo(im.q1,0);

        // Carries the q2 images over to the matching q1 slots and resets q2 to empty.
        for (int i = 0; i < im.q2.Length; i++)
        {
            im.q2[i] = 9999;

            im.q1Images[i].sprite = im.q2Images[i].sprite;
            im.q2Images[i].sprite = im.defaultQueueImage;
        }

        // Cleared only when the coroutine finishes, which lets SendUnits start the next wave.
        sendingUnits = false;
        print("sendingUnits = " + sendingUnits);
    }

    /// <summary>
    /// A call while a wave is still being sent is ignored, so only one send runs at a time.
    /// </summary>
    public void SendUnits()
    {
        if (!sendingUnits)
        {
            sendingUnits = true;
            StartCoroutine(SendUnitsCoroutine());
        }
    }
}
