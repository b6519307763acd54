/*
 * Button handlers for the build shop. Each handler passes one of its inspector-filled blueprint
 * arrays to the BuildManager singleton, turrets through SelectTurretToBuild and towers through
 * SelectTowerToBuild.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
    public TurretBluePrint[] standardTurret;
    public TurretBluePrint[] missileLauncher;
    public TurretBluePrint[] laserBeamer;

    public TowerBluePrint[] damageTower;
    public TowerBluePrint[] slowTower;
    public TowerBluePrint[] fireRateTower;

    /// <summary>
    /// This is cached from BuildManager.instance in Start, so Start must run before any handler is
    /// called.
    /// </summary>
    BuildManager buildManager;
    // Start is called before the first frame update
    void Start()
    {
        buildManager = BuildManager.instance;
    }
    public void SelectStandardTorrets()
    {
        // The whole array is passed on, and BuildManager decides which entry to use.
        buildManager.SelectTurretToBuild(standardTurret);
    }
    public void SelectMissileLauncher()
    {
        buildManager.SelectTurretToBuild(missileLauncher);
    }
    public void SelectLaserBeamer()
    {
        buildManager.SelectTurretToBuild(laserBeamer);
    }

    //Tower shop
    public void SelectSlowTower()
    {
        buildManager.SelectTowerToBuild(slowTower);
    }
    public void SelectFireRateTower()
    {
        buildManager.SelectTowerToBuild(fireRateTower);
    }
    public void SelectDamageTower()
    {
        buildManager.SelectTowerToBuild(damageTower);
    }
}
