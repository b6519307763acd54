using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one world per process: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the start program's scenes, as the program does, and reaches into them.
static class World
{
    static World()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId);
        Scenes.Register();
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Frame();
    }

    // The level as the player reaches it from the menu; its waves held back unless asked for.
    public static void Level(bool waves = false)
    {
        Load("MainMenu");
        Load("Level1");
        Get<WaveSpawner>("WaveSpawner").enabled = waves;
    }

    public static T Get<T>(string name)
    {
        return Host.Find(name).GetComponent<T>();
    }

    public static string Text(string name)
    {
        return Get<UnityEngine.UI.Text>(name).text;
    }

    public static void Send(string name, string method, string argument = null)
    {
        Assert.Null(Host.Send(name, method, argument));
    }

    // An enemy from the level's wave prefab, standing still unless given a speed.
    public static Enemy Enemy(Vector3 position, float speed = 0f)
    {
        GameObject enemy = Object.Instantiate(Get<WaveSpawner>("WaveSpawner").waves[0].enemy, position, Quaternion.identity);
        enemy.GetComponent<Enemy>().startSpeed = speed;
        return enemy.GetComponent<Enemy>();
    }

    public static Node Build(string shopMethod, string node)
    {
        Send("Shop", shopMethod);
        Send(node, "OnMouseDown");
        Host.Frame();
        return Get<Node>(node);
    }
}
