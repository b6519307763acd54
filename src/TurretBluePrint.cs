/*
 * Holds a turret prefab with its build and upgrade costs.
 */
using UnityEngine;

[System.Serializable]
public class TurretBluePrint
{
    public GameObject prefab;
    public int cost;
    public int upgradeCost;

    public int GetSellAmount()
    {
        // This is integer division, so a cost of 100 sells for 33.
        return cost / 3;
    }
}
