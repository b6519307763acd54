/*
 * Drives the game's scenes through the World and Host helpers, one xUnit fact per thing a player
 * does, from the menu music to buying coins. Each fact loads a scene with World.Load or
 * World.Level. It then runs frames or seconds through Host and pokes named objects with
 * World.Send. Its checks read static state such as PlayerStats, GameManager.GameIsOver,
 * WaveSpawner.enemiesAlive and Time.timeScale, which outlives a single fact. For that reason,
 * facts that change volumes, purchase acceptance or the console writer set them back before they
 * end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One test a job of the game, played through the start program's scenes.
public class JobTests
{
    [Fact]
    public void TheGameStartsAtTheMenuAndFadesIntoTheLevel()
    {
        World.Load("MainMenu");
        // The menu music must already be playing after the single frame that World.Load runs,
        // using one of SoundManager's clips at the saved music volume.
        AudioSource music = World.Get<AudioSource>("Music");
        Assert.True(music.isPlaying);
        Assert.Contains(music.clip, SoundManager.instance.clips);
        Assert.Equal(GamePersistance.getGameData().gameMusicVolume, music.volume);

        // One frame after FadeTo is enough for the active scene to become build index 1.
        World.Send("SceneFader", "FadeTo", "Level1");
        Host.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // A fresh Level1 supplies the expected path, so Waypoints.points must mirror its wayPoints
        // in both count and position.
        List<Vector3> path = new Level1().wayPoints;
        Assert.Equal(path.Count, Waypoints.points.Length);
        Assert.Equal(path[3], Waypoints.points[3].position);
        Assert.Equal(400, PlayerStats.Money);
        Assert.Equal(3, PlayerStats.Lives);
        // The entry and exit portals float 25 units above the first and last path points.
        Assert.Equal(path[0] + new Vector3(0f, 25f, 0f), World.Get<Transform>("EntryPortal(Clone)").position);
        Assert.Equal(path[path.Count - 1] + new Vector3(0f, 25f, 0f), World.Get<Transform>("ExitPortal(Clone)").position);
    }

    [Fact]
    public void EnemiesWalkThePathAndTheLastLifeLostEndsTheGame()
    {
        World.Level(true);
        // The countdown text is checked right after the level loads with its waves switched on.
        Assert.Equal("01.98", World.Text("Countdown"));
        // Lives start at one, so the first enemy that gets through ends the game.
        PlayerStats.Lives = 1;
        // By 2.5 seconds the first enemy has spawned, the same moment WavesSpawnTheirCount relies
        // on for round 1.
        Host.Run(2.5f);
        Enemy first = GameObject.FindGameObjectsWithTag("Enemy")[0].GetComponent<Enemy>();
        Vector3 position = first.transform.position;
        Host.Run(1f);
        // The distance covered in one second must match startSpeed within 0.3, which shows
        // movement is scaled by time and not by frames.
        Assert.InRange(Vector3.Distance(position, first.transform.position), first.startSpeed - 0.3f, first.startSpeed + 0.3f);

        // After 27 seconds in total, the first enemy has reached the end and been removed, and the
        // life it cost brings Lives to 0.
        Host.Run(23.5f);
        Assert.True(first == null);
        Assert.Equal(0, PlayerStats.Lives);
        Assert.True(GameManager.GameIsOver);
        Assert.Equal("0", World.Text("GameOver"));
        Host.Run(0.8f);
        // The GameOver text reads "0" and then "1" within 0.8 seconds, so it changes over time
        // instead of being set once.
        Assert.Equal("1", World.Text("GameOver"));
    }

    [Fact]
    public void HoveringANodeShowsWhetherTheSelectionCanBeBuilt()
    {
        World.Level();
        Renderer node = World.Get<Renderer>("Node2");
        World.Send("Node2", "OnMouseEnter");
        // With nothing picked in the shop, hovering shows a message instead of tinting the node.
        Assert.Equal("Select a turret from the shop first", World.Text("Message"));

        World.Send("Shop", "SelectStandardTorrets");
        World.Send("Node2", "OnMouseEnter");
        // Gray means the selected turret is affordable. Money of 50 turns the node red.
        Assert.Equal(Color.gray, node.material.color);
        PlayerStats.Money = 50;
        World.Send("Node2", "OnMouseEnter");
        Assert.Equal(Color.red, node.material.color);
        World.Send("Node2", "OnMouseExit");
        // Leaving the node restores a translucent green with alpha 0.3.
        Assert.Equal(new Color(0f, 1f, 0f, 0.3f), node.material.color);
    }

    [Fact]
    public void BulletsAndMissilesKillForMoney()
    {
        World.Level();
        PlayerStats.Money = 1000;
        World.Build("SelectStandardTorrets", "Node0");
        World.Build("SelectMissileLauncher", "Node1");
        Enemy enemy = World.Enemy(new Vector3(4f, 0f, -16f));
        // World.Enemy spawns outside the wave spawner, so the alive counter is set by hand; the
        // kill must then bring it back to 0.
        WaveSpawner.enemiesAlive = 1;
        bool bullet = false, missile = false;
        // Projectiles may be destroyed on impact before the loop ends, so each flag latches with
        // |= whenever a projectile is seen in any frame.
        for (int frame = 0; frame < 100; frame++)
        {
            Host.Frame();
            bullet |= Host.Find("Bullet(Clone)") != null;
            missile |= Host.Find("Missile(Clone)") != null;
        }
        Assert.True(bullet && missile);
        Assert.True(enemy == null);
        // The expected money is written as start money, minus two build amounts, plus one reward,
        // which comes to 700.
        Assert.Equal(1000 - 100 - 250 + 50, PlayerStats.Money);
        Assert.Equal(0, WaveSpawner.enemiesAlive);
    }

    [Fact]
    public void SupportTowersBoostOrSlowWhatIsInRangeWithoutStacking()
    {
        World.Level();
        PlayerStats.Money = 5000;
        Turret gun = World.Build("SelectStandardTorrets", "Node0").turret.GetComponent<Turret>();
        Turret laser = World.Build("SelectLaserBeamer", "Node1").turret.GetComponent<Turret>();
        World.Build("SelectDamageTower", "Node2");
        World.Build("SelectFireRateTower", "Node3");
        World.Build("SelectSlowTower", "Node4");
        // The bullet seeks an enemy 56 units away, so it is still flying when the damage tower's
        // bonus is read 0.3 seconds later.
        Bullet bullet = UnityEngine.Object.Instantiate(gun.bulletPrefab, new Vector3(0f, 0f, -4f), Quaternion.identity).GetComponent<Bullet>();
        bullet.Seek(World.Enemy(new Vector3(0f, 0f, -60f)).transform, bullet.transform);
        Enemy walker = World.Enemy(new Vector3(-8f, 0f, 16f), 2f);
        Host.Run(0.3f);
        // The boosts are checked as exactly one bonus each (+20 damage, +0.5 fire rate), even
        // though more than one support tower is in range.
        Assert.Equal(bullet.startDamage + 20, bullet.damage);

        Vector3 position = walker.transform.position;
        Host.Run(2.7f);
        Assert.Equal(gun.startFireRate + 0.5f, gun.fireRate);
        Assert.Equal(laser.startDamageOverTime + 20, laser.damageOverTime);
        // At speed 2 for 2.7 seconds, an unslowed walker would cover 5.4 units. The expected 3.78
        // (±0.1) means it is moving at 1.4 units per second.
        Assert.InRange(Vector3.Distance(position, walker.transform.position), 2.7f * 1.4f - 0.1f, 2.7f * 1.4f + 0.1f);
    }

    [Fact]
    public void SelectingABuiltNodeShowsItsUpgradeSaleAndRangeUntilSelectedAgain()
    {
        World.Level();
        World.Build("SelectStandardTorrets", "Node0");
        World.Send("Node0", "OnMouseDown");
        Assert.Equal("$80", World.Text("UpgradeCost"));
        // The sell amount shown comes from the same cost-divided-by-three rule that RuleTests
        // checks when selling.
        Assert.Equal("$33", World.Text("SellAmount"));
        Assert.Equal("bullet Level 1", World.Text("Level"));
        // The range circle's x scale gives the turret's range.
        Assert.Equal(15f, World.Get<Transform>("RangeCircle").localScale.x);

        // Clicking the same node a second time hides both the panel and the range circle.
        World.Send("Node0", "OnMouseDown");
        Assert.Null(Host.Find("Panel"));
        Assert.Null(Host.Find("RangeCircle"));

        World.Build("SelectDamageTower", "Node1");
        World.Send("Node1", "OnMouseDown");
        Assert.Equal("Damage   +20 %", World.Text("Level"));
        // A support tower shows its bonus instead of a level name, and its circle is larger than
        // the turret's.
        Assert.Equal(25f, World.Get<Transform>("RangeCircle").localScale.x);
    }

    [Fact]
    public void EscapePausesUnlessOptionsAreOpenOrTheGameIsOverAndTheMenuRestarts()
    {
        World.Level();
        // Escape is read on key-up, and the pause only takes effect on the next frame.
        Host.KeyUp(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Host.Find("PauseUI"));
        // With options open, Escape leaves the game paused.
        World.Send("PauseMenu", "Options");
        Host.KeyUp(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(0f, Time.timeScale);
        // Sending Options a second time closes it, so the next Escape resumes the game.
        World.Send("PauseMenu", "Options");
        Host.KeyUp(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);
        // Once the game is over, Escape no longer pauses.
        GameManager.GameIsOver = true;
        Host.KeyUp(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);

        // Money is first set to a non-default value, so the 400 afterwards proves Retry reset it,
        // along with GameIsOver.
        PlayerStats.Money = 5;
        World.Send("PauseMenu", "Retry");
        Host.Frame();
        Assert.Equal(400, PlayerStats.Money);
        Assert.False(GameManager.GameIsOver);

        // Going back to the menu must clear the alive count and restart the music.
        WaveSpawner.enemiesAlive = 2;
        World.Send("PauseMenu", "Menu");
        Host.Frame();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(0, WaveSpawner.enemiesAlive);
        Assert.True(SoundManager.instance.musicSource.isPlaying);
    }

    [Fact]
    public void GraphicsLevelAndVolumesAreAppliedAndKeptForTheNextRun()
    {
        // The saved settings file is removed, so the menu starts from defaults.
        File.Delete(Path.Combine(Application.persistentDataPath, "settings.json"));
        World.Load("MainMenu");
        int width = Screen.width, height = Screen.height;
        // Graphics level "2" halves both sides using integer division; for example, 1921 × 1080
        // becomes 960 × 540.
        World.Send("Settings", "SetGraphicsLevel", "2");
        Assert.Equal(width / 2, Screen.width);
        Assert.Equal(height / 2, Screen.height);
        Settings.GameVolume(0.5f);
        Settings.SfxVolume(0.25f);
        Assert.Equal(0.5f, SoundManager.instance.musicSource.volume);
        Assert.Equal(0.25f, SoundManager.instance.sfxSource.volume);

        // Reloading the menu checks that the halved size and the volumes were saved and reapplied.
        // The saved width stays the device's full width.
        World.Load("MainMenu");
        Assert.Equal(width / 2, Screen.width);
        GameSettingsSerializer saved = GamePersistance.getGameData();
        Assert.Equal(2, saved.currentResolutionVal);
        Assert.Equal(width, saved.deviceResolutionWidth);
        Assert.Equal(0.25f, saved.gameSfxVolume);
        // Level 4 brings back the full width. The volumes are then put back to 1 so that later
        // facts in the same process start from them.
        Settings.SetGraphicsLevel(4);
        Assert.Equal(width, Screen.width);
        Settings.GameVolume(1f);
        Settings.SfxVolume(1f);
    }

    [Fact]
    public void EffectsPlayLoopsCountPerClipAndMusicIsPickedAtRandom()
    {
        World.Level();
        SoundManager sound = SoundManager.instance;
        World.Build("SelectStandardTorrets", "Node0");
        Assert.Equal("Deploy", sound.sfxSource.lastPlayed.name);

        AudioClip hum = new AudioClip { name = "hum" };
        // A stop with no matching play must do no harm. Two plays then need two stops, because
        // loops are counted per clip.
        sound.StopSfxLoop(hum);
        sound.PlaySfxLoop(hum);
        sound.PlaySfxLoop(hum);
        sound.StopSfxLoop(hum);
        Assert.True(sound.sfxSource.isPlaying && sound.sfxSource.loop);
        Assert.Equal(hum, sound.sfxSource.clip);
        sound.StopSfxLoop(hum);
        Assert.False(sound.sfxSource.isPlaying);

        HashSet<AudioClip> picked = new HashSet<AudioClip>();
        // Forty random picks must each come from clips and must land on at least two different
        // ones.
        for (int i = 0; i < 40; i++)
        {
            sound.RandomizeMusic();
            Assert.Contains(sound.musicSource.clip, sound.clips);
            picked.Add(sound.musicSource.clip);
        }
        Assert.True(picked.Count > 1);
    }

    [Fact]
    public void CoinsAreAddedOnlyWhenTheStoreAcceptsThePurchase()
    {
        World.Level();
        // With the store not accepting purchases, money stays at 400 and no modal opens.
        World.Send("PurchaserHandler", "PurchaseCoins", "1000");
        Assert.Equal(400, PlayerStats.Money);
        Assert.Null(Host.Find("ModalPanel"));

        // The try/finally switches acceptance off even if Send throws, so later facts see a store
        // that refuses.
        UnityPurchasing.acceptPurchases = true;
        try
        {
            World.Send("PurchaserHandler", "PurchaseCoins", "6000");
        }
        finally
        {
            UnityPurchasing.acceptPurchases = false;
        }
        // 400 plus the 6000 bought gives 6400, and the modal confirms the amount.
        Assert.Equal(6400, PlayerStats.Money);
        Assert.Equal("6000 coins have been Added", World.Text("ModalMessage"));

        // Console output is captured because restoring purchases only writes its result there.
        TextWriter output = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        World.Send("PurchaserHandler", "RestorePurchases");
        Console.SetOut(output);
        Assert.Contains("Not supported on this platform", log.ToString());
    }

    [Fact]
    public void PinchZoomsAndOneFingerPans()
    {
        World.Level();
        Camera camera = Camera.main;
        float size = camera.orthographicSize;
        // The two touches move apart (one by −10,−10 and the other by +10,+10), and this pinch
        // makes the orthographic size smaller.
        Host.Touch(new Touch { position = new Vector2(100f, 100f), deltaPosition = new Vector2(-10f, -10f) },
            new Touch { position = new Vector2(300f, 300f), deltaPosition = new Vector2(10f, 10f) });
        Host.Frame();
        Assert.True(camera.orthographicSize < size);

        Vector3 position = camera.transform.position;
        // One finger dragging 50 pixels to the right moves the camera to the left.
        Host.Touch(new Touch { position = new Vector2(100f, 100f), deltaPosition = new Vector2(50f, 0f), phase = TouchPhase.Moved });
        Host.Frame();
        Assert.True(camera.transform.position.x < position.x);
    }

    [Fact]
    public void TheMenuModelSpinsAndShowsTheIcons()
    {
        World.Load("MainMenu");
        Transform model = World.Get<Transform>("Model");
        float start = model.rotation.eulerAngles.y;
        Host.Run(1f);
        // One second of spinning turns the model by about 30 degrees.
        Assert.InRange(model.rotation.eulerAngles.y - start, 29f, 31f);
        Sprite[] icons = World.Get<IconPreview>("IconPreview").icons;
        // The second icon in IconPreview's list is the one shown in icon1.
        Assert.Equal(icons[1], World.Get<Image>("icon1").sprite);
    }
}
