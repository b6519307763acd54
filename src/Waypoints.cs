/*
 * Builds the enemy path from Level1's wayPoints. It creates one empty child object per point,
 * named "w0", "w1" and so on, placed at that point's coordinates, and stores their transforms in
 * order in the static points array that WaveSpawner reads.
 */
using UnityEngine;

public class Waypoints : MonoBehaviour
{

    public static Transform[] points;

    private void Awake()
    {
        Level1 levelData = new Level1();
        points = new Transform[levelData.wayPoints.Count];

        for(int i = 0; i < levelData.wayPoints.Count; i++)
        {
            GameObject gObject = new GameObject("w" + i);
            gObject.transform.position = new Vector3(levelData.wayPoints[i].x, levelData.wayPoints[i].y, levelData.wayPoints[i].z);
            gObject.transform.parent = gameObject.transform;
            points[i] = gObject.transform;
        }
    }
}
