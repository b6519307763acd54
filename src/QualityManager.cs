/*
 * Reapplies the current screen size in fullscreen mode when the scene starts.
 */
using UnityEngine;

public class QualityManager : MonoBehaviour
{

    void Start()
    {
        Screen.SetResolution(Screen.width, Screen.height, true);
    }

}
