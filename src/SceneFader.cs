/*
 * Loads the named scene at once, first restoring the normal time scale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneFader : MonoBehaviour
{
    public void FadeTo(string LevelName)
    {   
        Time.timeScale = 1f;
        SceneManager.LoadScene(LevelName);
    }
}
