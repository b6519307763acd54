/*
 * Keeps the player's current choice in one of two exclusive states: an upgrade path picked in the
 * shop, or a node picked on the map, and routes the node panel, range circle, messages and sounds
 * for them. Picking a path clears the node and picking a node clears both paths, so at most one of
 * the three is set. Awake publishes the level's instance through the static field, and the sounds
 * go through SoundManager.instance. Blueprint arrays list tiers in order, tier 0 being the one
 * built.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds what the shop selected to build and the node selected for upgrade or sale; one per level.
/// </summary>
public class BuildManager : MonoBehaviour
{
    public static BuildManager instance;

    public GameObject builtEffect;
    public GameObject turretDestroyEffect;

    public AudioClip deploySound;
    public AudioClip upgradeSound;
    public AudioClip sellSound;

    public NodeUI nodeUI;
    public RangeUI rangeUI;
    public Text messageText;

    private TurretBluePrint[] turretToBuild;
    private TowerBluePrint[] towerToBuild;
    private Node selectedNode;

    void Awake()
    {
        instance = this;
    }

    public bool CanBuild { get { return turretToBuild != null || towerToBuild != null; } }

    public bool HasMoney
    {
        get
        {
            // Reads tier 0's cost from whichever path is chosen; with neither chosen towerToBuild
            // is null and this throws, so CanBuild must be checked first.
            int cost = turretToBuild != null ? turretToBuild[0].cost : towerToBuild[0].cost;
            return PlayerStats.Money >= cost;
        }
    }

    public void selectNode(Node node)
    {
        // Picking the node that is already selected unselects it.
        if (selectedNode == node)
        {
            DeSelectNode();
            return;
        }

        selectedNode = node;
        turretToBuild = null;
        towerToBuild = null;

        nodeUI.SetTarget(node);
        // A node with a turret shows that turret's range circle, any other node the tower one.
        if (node.turret != null)
        {
            rangeUI.enableRangeCircle(node);
        }
        else
        {
            rangeUI.enableRangeCircleTower(node);
        }
    }

    public void DeSelectNode()
    {
        selectedNode = null;
        nodeUI.Hide();
        rangeUI.DisableRangeCircle();
    }

    public void SelectTurretToBuild(TurretBluePrint[] turret)
    {
        turretToBuild = turret;
        towerToBuild = null;
        DeSelectNode();
    }

    public void SelectTowerToBuild(TowerBluePrint[] tower)
    {
        towerToBuild = tower;
        turretToBuild = null;
        DeSelectNode();
    }

    public TurretBluePrint[] GetTurretToBuild(int upgradeIndex)
    {
        return turretToBuild;
    }

    public TowerBluePrint[] GetTowerToBuild(int upgradeIndex)
    {
        return towerToBuild;
    }

    public void NoMoney()
    {
        messageText.text = "Not enough money";
    }

    public void NoTurret()
    {
        messageText.text = "Select a turret from the shop first";
    }

    public void PlayDeploySound()
    {
        SoundManager.instance.PlaySfx(deploySound);
    }

    public void PlayUpgradeSound()
    {
        SoundManager.instance.PlaySfx(upgradeSound);
    }

    public void PlaySellSound()
    {
        SoundManager.instance.PlaySfx(sellSound);
    }
}
