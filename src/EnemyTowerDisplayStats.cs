using UnityEngine;

public class EnemyTowerDisplayStats : MonoBehaviour
{
    MouseMapToWorld mmtw;
    EnemyAttackScript eas; //attack script to match with the clickable towers
    GameObject rangeIndicator; //range indicator for the tower radius sake
    bool showTowerStats;

    // Start is called before the first frame update
    void Start()
    {
        mmtw = FindObjectOfType<MouseMapToWorld>();
        eas = GetComponent<EnemyAttackScript>();
        rangeIndicator = transform.GetChild(0).gameObject; //targets the range indicator of our cylinder mesh
        showTowerStats = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The indicator scale is the diameter. Example: range 10 gives 20.
        rangeIndicator.transform.localScale = new Vector3((2 * (eas.range)), (2 * eas.range), (2 * eas.range));
        rangeIndicator.transform.localPosition = new Vector3(0, 0, 0);

        if (Input.GetMouseButtonDown(0)) //on mouse click
        {
            // Any click on something else hides this tower's indicator.
            if (mmtw.currentMouseTarget == gameObject)
            {
                showTowerStats = true;
                rangeIndicator.SetActive(true);
            }
            else
            {
                showTowerStats = false;
                rangeIndicator.SetActive(false);
            }
        }
    }
}
