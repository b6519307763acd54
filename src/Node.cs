/*
 * Holds one build spot. Mouse events on it tint its renderer, build a turret or tower from the
 * blueprint array BuildManager offers, or pass the node to BuildManager for selection once it is
 * occupied. The built object and its whole blueprint array stay on the node, and upgradeIndex
 * points into that array, so building, upgrading, selling and the NodeUI panel all read the same
 * level. Money moves through the static PlayerStats.Money, which is checked before each charge.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Node : MonoBehaviour {

    // ---BLUEPRINTS  
    [HideInInspector]
    public int upgradeIndex;
    [HideInInspector]
    public GameObject turret;
    [HideInInspector]
    public GameObject tower;
    [HideInInspector]
    public TurretBluePrint[] turretBlueprint;
    [HideInInspector]
    public TowerBluePrint[] towerBlueprint;
    /// <summary>
    /// Becomes true once the last blueprint level is reached, and NodeUI then disables upgrading.
    /// Selling sets it back to false.
    /// </summary>
    [HideInInspector]
    public bool isUpgraded = false;


    private BuildManager buildManager;
    private Renderer rend;
    private Color hoverColor = Color.gray;
    /// <summary>
    /// Translucent green with alpha 0.3, shown for an empty, idle node.
    /// </summary>
    private Color startColor = new Color(0f,1f,0f,0.3f);
    private Color notPossibleColor = Color.red;
    /// <summary>
    /// Distance that getBuildPosition adds along z.
    /// </summary>
    private float nodeOffSet = 10f;

    void Start()
    {
        rend = GetComponent<Renderer>();
        // Writing rend.material gives this node its own material instance, so tinting one node
        // does not recolor the others.
        rend.material.color = startColor;
        buildManager = BuildManager.instance;
        upgradeIndex = 0;
    }

    void Update()
    {

    }

    void OnMouseEnter()
    {
        //if turret available to build show it
        if (!buildManager.CanBuild)
        {
            // The no-turret notice is shown only for empty nodes; occupied nodes just log and keep
            // their color.
            if(turret == null && tower == null)
            {
                buildManager.NoTurret();
            }
            Debug.Log("CANNOT BUILD THERE");
            return;
        }

        // Gray invites a build, while red shows that HasMoney is false.
        if (buildManager.HasMoney)
        {
            rend.material.color = hoverColor;
        }
        else
        {
            rend.material.color = notPossibleColor;
        }
    }
    void OnMouseExit()
    {
        // Occupied nodes keep their current color, so leaving one does not bring back the green.
        if (turret != null || tower != null)
        {
            return;
        }
        rend.material.color = startColor;

    }

    void OnMouseDown()
    {
        //if a weapon is already built then select the node
        if (turret != null || tower != null)
        {
            // An occupied node is selected instead of built on, whatever BuildManager's build
            // state is.
            buildManager.selectNode(this);
            return;
        }
        if(!buildManager.CanBuild)
        {
            return;
        }
        //if turret available and a position is selected build it
        if (buildManager.GetTurretToBuild(upgradeIndex) != null)
        {
            // A turret blueprint takes priority; a tower is built only when BuildManager returns
            // no turret array.
            BuildTurret(buildManager.GetTurretToBuild(upgradeIndex));
        }
        else if(buildManager.GetTowerToBuild(upgradeIndex) != null)
        {
            BuildTower(buildManager.GetTowerToBuild(upgradeIndex));
        }

        // Runs after either build call, whether it built or stopped at the money check.
        rend.material.color = Color.clear;
    }

    void BuildTurret(TurretBluePrint[] blueprint)
    {

        // The affordability check uses the level at upgradeIndex; with too little money nothing is
        // charged or built.
        if(PlayerStats.Money < blueprint[upgradeIndex].cost)
        {
            Debug.Log("No money------------");
            buildManager.NoMoney();
            return;
        }

        PlayerStats.Money -= blueprint[upgradeIndex].cost;

        
        // Placed at the node's own position, not at the z-offset position.
        turret = Instantiate(blueprint[upgradeIndex].prefab, transform.position, Quaternion.identity);

        //SAVE THE BLUEPRINT OF THE CONNECTED TURRET
        turretBlueprint = blueprint;
        GameObject effect = Instantiate(buildManager.builtEffect, transform.position, Quaternion.identity);
        // The build effect is removed after one second. The node keeps the blueprint array stored
        // above for later upgrades and selling.
        Destroy(effect, 1f);

        buildManager.PlayDeploySound();
    }

    void BuildTower(TowerBluePrint[] blueprint)
    {

        // Same money check and flow as BuildTurret, for tower blueprints.
        if (PlayerStats.Money < blueprint[upgradeIndex].cost)
        {
            Debug.Log("No money------------");
            buildManager.NoMoney();
            return;
        }

        PlayerStats.Money -= blueprint[upgradeIndex].cost;


        tower = Instantiate(blueprint[upgradeIndex].prefab, transform.position, Quaternion.identity);

        //SAVE THE BLUEPRINT OF THE CONNECTED TOWER
        towerBlueprint = blueprint;
        GameObject effect = Instantiate(buildManager.builtEffect, transform.position, Quaternion.identity);
        Destroy(effect, 1f);

        buildManager.PlayDeploySound();
    }

    public void UpgradeTurret()
    {
        // Kept so the upgrade is charged at the current level's upgradeCost and can be rolled back
        // if the player cannot pay.
        int previousIndex = upgradeIndex;
        upgradeIndex = upgradeIndex + 1; 
        ///IF A TURRET IS BUILD USE THE BELOW
        if (turretBlueprint != null && turretBlueprint.Length>0)
        {
            Debug.Log("after" + upgradeIndex);
            // Clamps to the last index. Example: with 3 levels at index 1, the index becomes 2,
            // blueprint[1].upgradeCost is charged, blueprint[2] is built, and isUpgraded turns
            // true.
            if (upgradeIndex >= turretBlueprint.Length - 1)
            {
                upgradeIndex = turretBlueprint.Length - 1;
            }
            //IF DONT HAVE MONEY TO UPGRADE EXIT OUT
            if(PlayerStats.Money < turretBlueprint[previousIndex].upgradeCost)
            {
                Debug.Log("No money----to upgrade--------");
                buildManager.NoMoney();
                //set upgradeIndex back to current one
                upgradeIndex = previousIndex;
                return;
            }

            // The charge happens before the old turret is destroyed and the new level is created.
            PlayerStats.Money -= turretBlueprint[previousIndex].upgradeCost;

            //REMOVE THE EXISTING TURRET
            Destroy(turret);

            //BUILD THE UPGRADED TURRET 
            turret = Instantiate(turretBlueprint[upgradeIndex].prefab, transform.position, Quaternion.identity);
            GameObject effect = Instantiate(buildManager.builtEffect, transform.position, Quaternion.identity);
            Destroy(effect, 1f);
            buildManager.PlayUpgradeSound();

            // Reaching the last index marks the node as maxed.
            if(upgradeIndex >= turretBlueprint.Length - 1)
            {
                isUpgraded = true;
            }
        }
        //IF A TOWER IS BUILD
        else if (towerBlueprint != null && towerBlueprint.Length > 0)
        {
            Debug.Log("after" + upgradeIndex);
            // The tower branch mirrors the turret one and runs only when no turret blueprint is
            // stored.
            if (upgradeIndex >= towerBlueprint.Length - 1)
            {
                upgradeIndex = towerBlueprint.Length - 1;
            }
            //IF DONT HAVE MONEY TO UPGRADE EXIT OUT
            if (PlayerStats.Money < towerBlueprint[previousIndex].upgradeCost)
            {
                Debug.Log("No money----to upgrade--------");
                buildManager.NoMoney();
                //set upgradeIndex back to current one
                upgradeIndex = previousIndex;
                return;
            }

            PlayerStats.Money -= towerBlueprint[previousIndex].upgradeCost;

            //REMOVE THE EXISTING TOWER
            Destroy(tower);

            //BUILD THE UPGRADED TOWER 
            tower = Instantiate(towerBlueprint[upgradeIndex].prefab, transform.position, Quaternion.identity);
            GameObject effect = Instantiate(buildManager.builtEffect, transform.position, Quaternion.identity);
            Destroy(effect, 1f);
            buildManager.PlayUpgradeSound();

            if (upgradeIndex >= towerBlueprint.Length - 1)
            {
                isUpgraded = true;
            }
        }

    }

    public void SellTurret()
    {

        // The refund uses GetSellAmount of the current level. NodeUI.Sell sets upgradeIndex back
        // to 0 only after this returns.
        if (turret != null)
        {
            PlayerStats.Money += turretBlueprint[upgradeIndex].GetSellAmount();
            GameObject effect = Instantiate(buildManager.turretDestroyEffect, transform.position, Quaternion.identity);
            buildManager.PlaySellSound();

            //reset the upgrade back to full price
            isUpgraded = false;

            Destroy(effect, 1f);
            // Once destruction completes, Unity's overloaded null check reports turret as null, so
            // the node counts as empty again.
            Destroy(turret);

            // Clearing the blueprint makes UpgradeTurret and NodeUI skip the turret branch.
            turretBlueprint = null;
        }
        else if (tower != null)
        {
            PlayerStats.Money += towerBlueprint[upgradeIndex].GetSellAmount();
            GameObject effect = Instantiate(buildManager.turretDestroyEffect, transform.position, Quaternion.identity);
            buildManager.PlaySellSound();

            //reset the upgrade back to full price
            isUpgraded = false;

            Destroy(effect, 1f);

            //Reset the boost level to base in the tower system--------------------
            switch (tower.GetComponent<Tower>().towerType)
            {
                case Tower.Type.damage:
                    tower.GetComponent<DamageTower>().ResetDamage();
                    break;

                case Tower.Type.firerate:
                    tower.GetComponent<FireRateTower>().ResetFireRate();
                    break;

                case Tower.Type.slowdown:
                    tower.GetComponent<SlowTower>().ResetSlowDown();
                    break;
            }



            Destroy(tower);

            towerBlueprint = null;

        }

        // Back to the idle green once the weapon is gone.
        rend.material.color = startColor;
    }

    public Vector3 getBuildPosition()
    {
        // Example: a node at (3, 0, 5) yields (3, 0, 15), where NodeUI places its panel.
        return new Vector3(transform.position.x,transform.position.y,transform.position.z + nodeOffSet);
    }
}
