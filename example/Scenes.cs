// The host's scenes: engine scenes are not written, so the objects that the MainMenu and Level1
// scenes hold are made here in code, as a scene load would make them. Art is blank placeholders.
using System.Collections.Generic;
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Both builders follow one order: make the roots through Make, set every field and link, then call
/// Activate, so no scene object turns on half wired.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Root objects of the scene being built, waiting for Activate; children and prefabs are not
    /// listed, as children follow their root and prefabs stay off.
    /// </summary>
    static readonly List<GameObject> loaded = new List<GameObject>();
    /// <summary>
    /// Guards against adding both scenes a second time to Host's list on a repeated Register.
    /// </summary>
    static bool registered;

    // Build order: 0 MainMenu, 1 Level1.
    public static void Register()
    {
        if (!registered)
        {
            registered = true;
            Host.AddScene("MainMenu", MainMenu);
            Host.AddScene("Level1", Level1);
        }
    }

    // Made inactive, to be given its components and fields; Activate wakes the scene's objects.
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(false);
        // A root waits in loaded while inactive; a child takes its active flag at once but stays
        // off in the hierarchy until its root is switched on, so a child made with active false,
        // such as a hidden panel, stays hidden after Activate.
        if (parent == null)
        {
            loaded.Add(gameObject);
        }
        else
        {
            gameObject.transform.SetParent(parent);
            gameObject.SetActive(active);
        }
        return gameObject;
    }

    // A prefab stays inactive: only its copies run.
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        // Not put in loaded, so Activate leaves it off; its tag is set here because Host.Copy
        // gives a copy the source's tag.
        GameObject prefab = new GameObject(name);
        prefab.SetActive(false);
        prefab.tag = tag;
        return prefab;
    }

    static void Activate()
    {
        foreach (GameObject gameObject in loaded)
        {
            gameObject.SetActive(true);
        }
        // Emptied so the next scene's build starts with no leftover roots.
        loaded.Clear();
    }

    static Text Label(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static void MainMenu()
    {
        GameObject sound = Make("SoundManager");
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        soundManager.sfxSource = Make("Sfx", sound.transform).AddComponent<AudioSource>();
        soundManager.musicSource = Make("Music", sound.transform).AddComponent<AudioSource>();
        soundManager.clips = new[] { Clip("Music1"), Clip("Music2"), Clip("Music3") };

        Make("Settings").AddComponent<Settings>();
        Make("QualityManager").AddComponent<QualityManager>();
        Make("SceneFader").AddComponent<SceneFader>();

        RotateObject model = Make("Model").AddComponent<RotateObject>();
        model.rotateAngle = "y";
        model.rotateSpeed = 30;

        IconPreview preview = Make("IconPreview").AddComponent<IconPreview>();
        preview.icons = new[] { new Sprite { name = "Turret" }, new Sprite { name = "Missile" }, new Sprite { name = "Laser" } };
        Activate();
    }

    static void Level1()
    {
        GameObject cameraObject = Make("MainCamera");
        // The camera looks straight down from 80 units up; with orthographicSize 15 the view is 30
        // units tall, since that size is half the view's height.
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0f, 80f, 0f);
        cameraObject.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 15f;
        cameraObject.AddComponent<PichToZoom>();

        PlayerStats stats = Make("PlayerStats").AddComponent<PlayerStats>();
        // 400 start money pays for the first tier of any shop item, the dearest being the laser
        // beamer at 350.
        stats.startMoney = 400;
        stats.startLives = 3;

        GameObject game = Make("GameManager");
        GameManager gameManager = game.AddComponent<GameManager>();
        // Both end panels are children made inactive, so neither shows until GameManager turns one
        // on.
        gameManager.gameOverUI = Make("GameOver", game.transform, false);
        // RoundsSurvived and the Text it writes to share the GameOver object.
        gameManager.gameOverUI.AddComponent<RoundsSurvived>().roundsText = gameManager.gameOverUI.AddComponent<Text>();
        gameManager.completeLevelUI = Make("LevelComplete", game.transform, false);

        Make("Waypoints").AddComponent<Waypoints>();

        // The enemy prefab is tagged Enemy; Enemy.Die sets its die integer on the Animator added
        // here.
        GameObject enemy = Prefab("Enemy", "Enemy");
        Enemy walker = enemy.AddComponent<Enemy>();
        walker.startSpeed = 10f;
        walker.startHealth = 100f;
        walker.worth = 50;
        enemy.AddComponent<Animator>();
        enemy.AddComponent<Collider>();

        GameObject spawnerObject = Make("WaveSpawner");
        WaveSpawner spawner = spawnerObject.AddComponent<WaveSpawner>();
        // Three waves share the one enemy prefab, with 2, 3 and 4 enemies, nine in all.
        spawner.waves = new[]
        {
            new Wave { enemy = enemy, count = 2, rate = 1f },
            new Wave { enemy = enemy, count = 3, rate = 1f },
            new Wave { enemy = enemy, count = 4, rate = 2f },
        };
        spawner.entry_portal = Prefab("EntryPortal");
        spawner.exit_portal = Prefab("ExitPortal");
        spawner.waveCountDownText = Label("Countdown", spawnerObject.transform);
        // The spawner is handed the GameManager it reports the last cleared wave to.
        spawner.gameManager = gameManager;

        GameObject build = Make("BuildManager");
        BuildManager buildManager = build.AddComponent<BuildManager>();
        buildManager.builtEffect = Prefab("BuildEffect");
        buildManager.turretDestroyEffect = Prefab("SellEffect");
        buildManager.deploySound = Clip("Deploy");
        buildManager.upgradeSound = Clip("Upgrade");
        buildManager.sellSound = Clip("Sell");
        buildManager.messageText = Label("Message", build.transform);

        // Bullet flies at 70 for 50 damage; Missile is slower at 40 but deals 100; both prefabs
        // carry the Bullet tag and a Collider.
        GameObject bullet = Projectile("Bullet", 70f, 50);
        GameObject missile = Projectile("Missile", 40f, 100);
        Shop shop = Make("Shop").AddComponent<Shop>();
        // Each array is one item's upgrade path: index 0 is built first, as BuildManager.HasMoney
        // reads its cost, and the last tier has an upgradeCost of 0; a standard turret costs 100,
        // with upgrade costs of 80 and then 120 listed on its first two tiers.
        shop.standardTurret = new[]
        {
            TurretTier("StandardTurret1", Turret.Type.bullet, 1, 15f, 1f, bullet, 100, 80),
            TurretTier("StandardTurret2", Turret.Type.bullet, 2, 17f, 1.5f, bullet, 150, 120),
            TurretTier("StandardTurret3", Turret.Type.bullet, 4, 20f, 2f, bullet, 200, 0),
        };
        shop.missileLauncher = new[]
        {
            TurretTier("MissileLauncher1", Turret.Type.missile, 1, 20f, 0.5f, missile, 250, 150),
            TurretTier("MissileLauncher2", Turret.Type.missile, 2, 22f, 0.7f, missile, 300, 0),
        };
        shop.laserBeamer = new[]
        {
            TurretTier("LaserBeamer1", Turret.Type.laser, 1, 15f, 1f, null, 350, 200),
            TurretTier("LaserBeamer2", Turret.Type.laser, 1, 18f, 1f, null, 400, 0),
        };
        // The boost argument fills a different field per tower type: damageRate for damage,
        // fireRate for fire rate, slowFactor for slowdown.
        shop.damageTower = new[] { TowerTier("DamageTower1", Tower.Type.damage, 20f, 150, 100), TowerTier("DamageTower2", Tower.Type.damage, 40f, 200, 0) };
        shop.slowTower = new[] { TowerTier("SlowTower1", Tower.Type.slowdown, 0.3f, 120, 90), TowerTier("SlowTower2", Tower.Type.slowdown, 0.5f, 170, 0) };
        shop.fireRateTower = new[] { TowerTier("FireRateTower1", Tower.Type.firerate, 0.5f, 150, 100), TowerTier("FireRateTower2", Tower.Type.firerate, 1f, 200, 0) };

        // Beside the path, each within tower range of the others.
        for (int i = 0; i < 6; i++)
        {
            GameObject node = Make("Node" + i);
            // Integer i % 2 and i / 2 lay the six nodes on a 2 by 3 grid 8 units apart: x is 0 or
            // 8 and z is -12, -4 or 4, so Node5 sits at (8, 0, 4); the farthest pair is about 17.9
            // apart, inside both the 20 and 25 tower ranges.
            node.transform.position = new Vector3(i % 2 * 8f, 0f, i / 2 * 8f - 12f);
            node.AddComponent<Renderer>();
            node.AddComponent<Collider>();
            node.AddComponent<Node>();
        }

        GameObject nodeObject = Make("NodeUI");
        NodeUI nodeUI = nodeObject.AddComponent<NodeUI>();
        // The panel starts hidden, and the three labels and the button sit under it, so they show
        // and hide with it.
        nodeUI.ui = Make("Panel", nodeObject.transform, false);
        nodeUI.upgradeCost = Label("UpgradeCost", nodeUI.ui.transform);
        nodeUI.sellAmount = Label("SellAmount", nodeUI.ui.transform);
        nodeUI.levelIndicator = Label("Level", nodeUI.ui.transform);
        nodeUI.upgradeButton = Make("UpgradeButton", nodeUI.ui.transform).AddComponent<Button>();
        // BuildManager.selectNode and DeSelectNode reach the node panel and range circle through
        // these two fields.
        buildManager.nodeUI = nodeUI;

        GameObject rangeObject = Make("RangeUI");
        RangeUI rangeUI = rangeObject.AddComponent<RangeUI>();
        rangeUI.rangeUI = Make("RangeCircle", rangeObject.transform, false);
        rangeUI.colors = new[] { Color.red, Color.gray };
        buildManager.rangeUI = rangeUI;

        GameObject pause = Make("PauseMenu");
        PauseMenu pauseMenu = pause.AddComponent<PauseMenu>();
        pauseMenu.gamePauseUI = Make("PauseUI", pause.transform, false);
        pauseMenu.optionsMenu = Make("OptionsMenu", pause.transform, false);

        // Level1 makes its own Settings and SceneFader, as a scene load destroys every root object
        // not marked to be kept.
        Make("Settings").AddComponent<Settings>();
        Make("SceneFader").AddComponent<SceneFader>();

        GameObject store = Make("PurchaserHandler");
        store.AddComponent<Purchaser>();
        store.AddComponent<PurchaserHandler>();

        GameObject modal = Make("ModalService");
        ModalService modalService = modal.AddComponent<ModalService>();
        modalService.panel = Make("ModalPanel", modal.transform, false);
        modalService.titleText = Label("ModalTitle", modalService.panel.transform);
        modalService.messageText = Label("ModalMessage", modalService.panel.transform);
        // Called only after every link above is set, so the level's scripts start with a complete
        // scene.
        Activate();
    }

    static GameObject Projectile(string name, float speed, int damage)
    {
        GameObject prefab = Prefab(name, "Bullet");
        Bullet bullet = prefab.AddComponent<Bullet>();
        bullet.speed = speed;
        bullet.damage = damage;
        prefab.AddComponent<Collider>();
        return prefab;
    }

    // A turret with the children that Turret looks up: head, barrel, one fire point a barrel, muzzle.
    static TurretBluePrint TurretTier(string name, Turret.Type type, int barrels, float range, float fireRate, GameObject bulletPrefab, int cost, int upgradeCost)
    {
        GameObject prefab = Prefab(name, "Turret");
        prefab.AddComponent<Collider>();
        Turret turret = prefab.AddComponent<Turret>();
        turret.turretType = type;
        turret.turretBarrels = barrels;
        turret.range = range;
        turret.fireRate = fireRate;
        turret.bulletPrefab = bulletPrefab;
        turret.bulletSound = Clip(name + "Shot");

        GameObject head = Make("head", prefab.transform);
        // The head sits 2 units above the prefab's origin; the barrel and the muzzle hang from it.
        head.transform.localPosition = new Vector3(0f, 2f, 0f);
        GameObject barrel = Make("barrel", head.transform);
        for (int i = 1; i <= barrels; i++)
        {
            // Fire points are named firePoint, firePoint2, firePoint3 and so on, one unit apart
            // from x 0 and 1.5 ahead: the four-barrel tier gets x 0, 1, 2 and 3.
            Make(i == 1 ? "firePoint" : "firePoint" + i, barrel.transform).transform.localPosition = new Vector3(i - 1, 0f, 1.5f);
        }
        // The muzzle is made switched off.
        Make("muzzle", head.transform, false);

        if (type == Turret.Type.laser)
        {
            turret.useLaser = true;
            turret.lineReneder = prefab.AddComponent<LineRenderer>();
            // The beam's LineRenderer starts disabled.
            turret.lineReneder.enabled = false;
            GameObject impact = Make("impactEffect", prefab.transform);
            turret.impactEffect = impact.AddComponent<ParticleSystem>();
            turret.impactLight = impact.AddComponent<Light>();
            turret.LaserSound = Clip("Laser");
        }
        return new TurretBluePrint { prefab = prefab, cost = cost, upgradeCost = upgradeCost };
    }

    static TowerBluePrint TowerTier(string name, Tower.Type type, float boost, int cost, int upgradeCost)
    {
        GameObject prefab = Prefab(name);
        prefab.AddComponent<Tower>().towerType = type;
        switch (type)
        {
            case Tower.Type.damage:
                DamageTower damage = prefab.AddComponent<DamageTower>();
                // The damage boost is truncated to a whole number: 20f gives 20, 40f gives 40.
                damage.damageRate = (int)boost;
                damage.towerRange = 25f;
                break;
            case Tower.Type.firerate:
                FireRateTower fireRate = prefab.AddComponent<FireRateTower>();
                fireRate.fireRate = boost;
                fireRate.towerRange = 25f;
                break;
            // Slowdown and any other type get a SlowTower, with a 20-unit range against the 25 of
            // the other two.
            default:
                SlowTower slow = prefab.AddComponent<SlowTower>();
                slow.slowFactor = boost;
                slow.towerRange = 20f;
                break;
        }
        return new TowerBluePrint { prefab = prefab, cost = cost, upgradeCost = upgradeCost };
    }
}
