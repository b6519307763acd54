/*
 * Data for one wave: which enemy to spawn, how many, and how many per second.
 */
using UnityEngine;

[System.Serializable]
public class Wave
{
    public GameObject enemy;
    public int count;
    public float rate;
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
