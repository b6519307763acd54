/*
 * Shows one range circle for a node's turret or tower by moving it to the node and scaling its x
 * and y to the weapon's range; DisableRangeCircle hides it.
 */
using UnityEngine;

public class RangeUI : MonoBehaviour
{

    private Turret turret;
    private Tower tower;
    public GameObject rangeUI;
    public Color[] colors;

    public void enableRangeCircle(Node node)
    {
        if (node == null) return;
        rangeUI.transform.position = node.transform.position;

        // Expects a built turret on the node. The check below covers only a missing Turret
        // component, and it returns with the circle moved but not shown.
        turret = node.turret.GetComponent<Turret>();
        if (turret == null) return; 

        float range = turret.range;
        Debug.Log("set range" + range);

        rangeUI.transform.localScale = new Vector3(range,range,1);

        rangeUI.SetActive(true);
        turret = null;

    }

    public void enableRangeCircleTower(Node node)
    {
        if (node == null) return;
        rangeUI.transform.position = node.transform.position;

        tower = node.tower.GetComponent<Tower>();
        if (tower == null) return;

        float range = tower.Range;
        Debug.Log("set range" + range);

        rangeUI.transform.localScale = new Vector3(range, range, 1);

        rangeUI.SetActive(true);
        tower = null;
    }

    public void DisableRangeCircle()
    {
        rangeUI.SetActive(false);
    }

}
