using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Path of the first level on the ground: the first point is the spawn, the last the exit.
/// </summary>
public class Level1
{
    public List<Vector3> wayPoints = new List<Vector3>();

    public Level1()
    {
        wayPoints.Add(new Vector3(-40f, 0f, 40f));
        wayPoints.Add(new Vector3(-40f, 0f, 10f));
        wayPoints.Add(new Vector3(-10f, 0f, 10f));
        wayPoints.Add(new Vector3(-10f, 0f, -20f));
        wayPoints.Add(new Vector3(20f, 0f, -20f));
        wayPoints.Add(new Vector3(20f, 0f, 20f));
        wayPoints.Add(new Vector3(45f, 0f, 20f));
        wayPoints.Add(new Vector3(45f, 0f, -40f));
    }
}
