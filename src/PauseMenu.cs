/*
 * Pauses by setting Time.timeScale to 0 while the pause panel is up, and sets it back to 1 before
 * any scene load, because timeScale is global and persists across loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    public GameObject gamePauseUI;
    public GameObject optionsMenu;

    void Update()
    {
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape is ignored while the options menu is open or the game is over.
            if (!optionsMenu.activeSelf)
            {
                if (!GameManager.GameIsOver)
                {
                    Toggle();
                }
            }
            
        }
    }

    public void Toggle()
    {
        if (!gamePauseUI.activeSelf)
        {
            Time.timeScale = 0f;
            gamePauseUI.SetActive(true);

        }
        else
        {
            Time.timeScale = 1f;
            gamePauseUI.SetActive(false);
        }
    }

    public void Menu()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu");
        // The static enemy count survives scene loads, so it is zeroed here; Retry does the same.
        WaveSpawner.enemiesAlive = 0;
        SoundManager.instance.RandomizeMusic();
    }
    public void Retry()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        WaveSpawner.enemiesAlive = 0;
        SoundManager.instance.RandomizeMusic();
    }

    public void Options()
    {
        if (!optionsMenu.activeSelf)
        {
            optionsMenu.SetActive(true);
        }
        else
        {
            optionsMenu.SetActive(false);
        }
    }
}
