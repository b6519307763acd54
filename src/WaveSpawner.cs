/*
 * Runs the level's waves. Start places the entry and exit portals above the first and last
 * waypoints. Update waits until no enemies are alive, counts down timeBetweenWaves, and then
 * starts a coroutine that spawns the next wave's enemies one after another at the first waypoint.
 * Once every wave has been spawned and cleared, it tells the GameManager the level is won and
 * disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WaveSpawner : MonoBehaviour

{
    public GameObject entry_portal;
    public GameObject exit_portal;
    public Wave[] waves;
    Level1 levelData;

    public float timeBetweenWaves = 10.5f;
    private float countdown = 2f;
    /// <summary>
    /// This is static and shared with the rest of the game. It is set to a wave's count when that
    /// wave starts spawning, so the countdown stays paused until it drops back to 0.
    /// </summary>
    public static int enemiesAlive = 0;

    public Text waveCountDownText;

    private int waveIndex = 0;

    public GameManager gameManager;

    private void Awake()
    {
        levelData = new Level1();
    }

    private void Update()
    {
        if (enemiesAlive > 0)
        {
            return;
        }
        if (waveIndex == waves.Length)
        {
            gameManager.WinLevel();
            this.enabled = false;
        }
        if (countdown <= 0f)
        {
            StartCoroutine(SpawnWave());
            // Since SpawnWave has already set enemiesAlive before its first yield, this fresh
            // countdown only starts running after the wave is cleared.
            countdown = timeBetweenWaves;
            return;
        }
        countdown -= Time.deltaTime;
        // Clamping at zero keeps the displayed timer from going negative.
        countdown = Mathf.Clamp(countdown, 0f, Mathf.Infinity);

        // The timer shows two integer digits and two decimals, so 7.5 seconds appears as "07.50".
        waveCountDownText.text = string.Format("{0:00.00}", countdown);
    }
    
    IEnumerator SpawnWave()
    {

        PlayerStats.Rounds++;

        Wave wave = waves[waveIndex];

        enemiesAlive = wave.count;
        for (int i = 0; i < wave.count;i++)
        {
            SpawnEnemy(wave.enemy);
            // The spawn interval is 1 / rate, so a rate of 2 spawns one enemy every 0.5 s.
            yield return new WaitForSeconds(1f / wave.rate);
        }

        // waveIndex advances only after the last enemy has spawned, so the win check counts the
        // final wave only once its spawning has finished.
        waveIndex++;
    }

    void SpawnEnemy(GameObject enemy)
    {
        if(Waypoints.points[0] != null)
        {
            Instantiate(enemy, Waypoints.points[0].transform.position, Waypoints.points[0].transform.rotation);
        }
       
    }

    void Start()
    {
        // The portals sit 25 units above the first and last waypoints. Waypoints fills points in
        // its Awake, which runs before this Start.
        Instantiate(entry_portal, new Vector3(Waypoints.points[0].transform.position.x, Waypoints.points[0].transform.position.y + 25f, Waypoints.points[0].transform.position.z), Waypoints.points[0].transform.rotation);
        Instantiate(exit_portal, new Vector3(Waypoints.points[Waypoints.points.Length-1].transform.position.x, Waypoints.points[Waypoints.points.Length - 1].transform.position.y + 25, Waypoints.points[Waypoints.points.Length - 1].transform.position.z), Waypoints.points[Waypoints.points.Length - 1].transform.rotation);
    }
}
