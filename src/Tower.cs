/*
 * Marks a placed tower with its kind and colour, and reads its range from the tower component that
 * matches towerType.
 */
using UnityEngine;

public class Tower : MonoBehaviour
{
    [HideInInspector]
    public float Range
    {
        get
        {
            switch (towerType)
            {
                case Type.damage: return gameObject.GetComponent<DamageTower>().towerRange;
                case Type.firerate: return gameObject.GetComponent<FireRateTower>().towerRange;
                case Type.slowdown: return gameObject.GetComponent<SlowTower>().towerRange;
                // Values outside the three enum cases report a range of 0.
                default: return 0;
            }
            
        }
    }

    public Color rangeColor;
    public Type towerType;
    public enum Type
    {
        damage,
        firerate,
        slowdown
    }
}
