/*
 * Checks the rules behind the economy and combat: costs taken when building and upgrading, refunds
 * when selling, laser targeting, enemy death and wave progression. Each fact sets PlayerStats or
 * WaveSpawner values directly, so it can land exactly on a threshold such as one coin short of an
 * upgrade. Towers are placed with World.Build and enemies with World.Enemy.
 */
using UnityEngine;
using Xunit;

// The rules that the game's classes rest on: building, upgrading, selling, targeting, dying, waves.
public class RuleTests
{
    [Fact]
    public void BuildingChargesTheCostOrRefusesWithoutMoney()
    {
        World.Level();
        Node node = World.Build("SelectStandardTorrets", "Node0");
        // Building takes the tier-0 cost, and the new turret's name carries the tier number 1.
        Assert.Equal(400 - World.Get<Shop>("Shop").standardTurret[0].cost, PlayerStats.Money);
        Assert.Equal("StandardTurret1(Clone)", node.turret.name);

        // With only 100, the laser build is refused: no turret, no charge, and a message.
        PlayerStats.Money = 100;
        Node refused = World.Build("SelectLaserBeamer", "Node1");
        Assert.Null(refused.turret);
        Assert.Equal(100, PlayerStats.Money);
        Assert.Equal("Not enough money", World.Text("Message"));
    }

    [Fact]
    public void UpgradingChargesEachTierUntilMaxReachedAndIsRefusedWithoutMoney()
    {
        World.Level();
        TurretBluePrint[] tiers = World.Get<Shop>("Shop").standardTurret;
        Node node = World.Build("SelectStandardTorrets", "Node0");
        // Money is set to one less than two upgrades together. For example, upgrade costs of 80
        // and 120 give 199, which leaves 119 after the first upgrade.
        PlayerStats.Money = tiers[0].upgradeCost + tiers[1].upgradeCost - 1;
        World.Send("Node0", "OnMouseDown");
        Assert.Equal("$" + tiers[0].upgradeCost, World.Text("UpgradeCost"));
        World.Send("NodeUI", "Upgrade");
        // The upgraded turret only replaces the old one after a frame.
        Host.Frame();
        Assert.Equal("StandardTurret2(Clone)", node.turret.name);
        Assert.Equal(tiers[1].upgradeCost - 1, PlayerStats.Money);

        World.Send("Node0", "OnMouseDown");
        World.Send("NodeUI", "Upgrade");
        // The refused upgrade keeps upgradeIndex at 1.
        Assert.Equal(1, node.upgradeIndex);
        Assert.Equal("Not enough money", World.Text("Message"));

        // One more coin makes the second upgrade exactly affordable, so money ends at 0.
        PlayerStats.Money++;
        World.Send("Node0", "OnMouseDown");
        World.Send("NodeUI", "Upgrade");
        Host.Frame();
        Assert.Equal("StandardTurret3(Clone)", node.turret.name);
        Assert.Equal(0, PlayerStats.Money);
        World.Send("Node0", "OnMouseDown");
        // At the top tier the label reads "Max Reached" and the button is disabled.
        Assert.Equal("Max Reached", World.Text("UpgradeCost"));
        Assert.False(World.Get<UnityEngine.UI.Button>("UpgradeButton").interactable);
    }

    [Fact]
    public void SellingPaysAThirdAndResetsASupportTowersBoost()
    {
        World.Level();
        Shop shop = World.Get<Shop>("Shop");
        Node turretNode = World.Build("SelectStandardTorrets", "Node0");
        Node towerNode = World.Build("SelectFireRateTower", "Node1");
        Turret turret = turretNode.turret.GetComponent<Turret>();
        // The fire-rate tower is given 1.5 seconds to apply its bonus.
        Host.Run(1.5f);
        Assert.Equal(turret.startFireRate + towerNode.tower.GetComponent<FireRateTower>().fireRate, turret.fireRate);

        int money = PlayerStats.Money;
        World.Send("Node1", "OnMouseDown");
        World.Send("NodeUI", "Sell");
        Host.Frame();
        // cost / 3 is integer division, so a cost of 100 pays back 33. Selling the tower also
        // takes its bonus away from the turret.
        Assert.Equal(money + shop.fireRateTower[0].cost / 3, PlayerStats.Money);
        Assert.Equal(turret.startFireRate, turret.fireRate);
        Assert.True(towerNode.tower == null);

        World.Send("Node0", "OnMouseDown");
        World.Send("NodeUI", "Sell");
        // Selling the turret then adds a third of its own cost.
        Assert.Equal(money + shop.fireRateTower[0].cost / 3 + shop.standardTurret[0].cost / 3, PlayerStats.Money);
    }

    [Fact]
    public void ALaserHoldsTheNearestLivingEnemyInRangeAndSlowsIt()
    {
        World.Level();
        Turret laser = World.Build("SelectLaserBeamer", "Node0").turret.GetComponent<Turret>();
        // The near enemy moves at speed 2, so covering about 1 unit in a second shows the laser
        // halves its speed.
        Enemy near = World.Enemy(new Vector3(5f, 0f, -12f), 2f);
        Enemy far = World.Enemy(new Vector3(-8f, 0f, -12f));
        Enemy outside = World.Enemy(new Vector3(0f, 0f, 10f));
        Host.Run(0.6f);
        float health = near.health;
        Vector3 position = near.transform.position;
        Host.Run(1f);
        // Over one second, health falls by damageOverTime within 1, while the farther enemy stays
        // untouched because the laser holds a single target.
        Assert.InRange(health - near.health, laser.damageOverTime - 1f, laser.damageOverTime + 1f);
        Assert.InRange(Vector3.Distance(position, near.transform.position), 0.9f, 1.1f);
        Assert.Equal(far.startHealth, far.health);

        // Killing the held enemy makes the laser move on to the next one in range.
        near.takeDamage(near.health);
        Host.Run(0.6f);
        Assert.True(far.health < far.startHealth);

        far.takeDamage(far.health);
        Host.Run(0.6f);
        // With no living enemy in range, the beam is switched off, and the enemy at z 10 was never
        // hit.
        Assert.False(laser.lineReneder.enabled);
        Assert.Equal(outside.startHealth, outside.health);
    }

    [Fact]
    public void AnEnemyDiesOncePayingItsWorthAndStops()
    {
        World.Level();
        Enemy enemy = World.Enemy(Vector3.zero, 10f);
        WaveSpawner.enemiesAlive = 1;
        Host.Frame();
        int money = PlayerStats.Money;
        enemy.takeDamage(enemy.startHealth);
        // A second hit on a dead enemy must not pay again or lower the alive count a second time.
        enemy.takeDamage(10f);
        Assert.Equal(money + enemy.worth, PlayerStats.Money);
        Assert.Equal(0, WaveSpawner.enemiesAlive);
        Assert.Equal(1, enemy.GetComponent<Animator>().GetInteger("die"));

        Vector3 position = enemy.transform.position;
        // A dead enemy stays still, and it is gone 1.1 seconds after dying.
        Host.Run(0.5f);
        Assert.Equal(position, enemy.transform.position);
        Host.Run(0.6f);
        Assert.True(enemy == null);
    }

    [Fact]
    public void WavesSpawnTheirCountAtTheirRateAndTheLastClearedWinsTheLevel()
    {
        World.Level(true);
        Wave[] waves = World.Get<WaveSpawner>("WaveSpawner").waves;
        // After 2.5 seconds round 1 has begun with one enemy, and 1/rate seconds later the wave's
        // full count is out; a rate of 2 means 0.5 seconds.
        Host.Run(2.5f);
        Assert.Equal(1, PlayerStats.Rounds);
        Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
        Host.Run(1f / waves[0].rate);
        Assert.Equal(waves[0].count, GameObject.FindGameObjectsWithTag("Enemy").Length);

        // Every enemy is killed each frame until the game ends, with 5000 frames as the limit.
        for (int frame = 0; frame < 5000 && !GameManager.GameIsOver; frame++)
        {
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
            {
                enemy.GetComponent<Enemy>().takeDamage(1000f);
            }
            Host.Frame();
        }
        // Clearing the last wave ends the game with the round count equal to the number of waves,
        // shows LevelComplete, and leaves GameOver hidden.
        Assert.Equal(waves.Length, PlayerStats.Rounds);
        Assert.NotNull(Host.Find("LevelComplete"));
        Assert.Null(Host.Find("GameOver"));
    }
}
