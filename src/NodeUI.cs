/*
 * Drives the panel shown for a selected node. SetTarget moves it to the node's offset position,
 * fills in the upgrade price, sell amount and level text from the node's stored blueprint at its
 * upgradeIndex, and then shows it. Upgrade and Sell pass the action to the node and then ask
 * BuildManager to deselect.
 */
using UnityEngine;
using UnityEngine.UI;

public class NodeUI : MonoBehaviour
{

    private Node target;

    public GameObject ui;
    public Text upgradeCost;
    public Text sellAmount;
    public Button upgradeButton;
    public Text levelIndicator;

    public void SetTarget(Node node)
    {
        target = node;

        transform.position = target.getBuildPosition();
        
        // Below max, the shown price is the current level's upgradeCost, which matches what
        // Node.UpgradeTurret charges.
        if (!target.isUpgraded)
        {
            if(target.turretBlueprint != null && target.turretBlueprint.Length>0)
            {
                upgradeCost.text = "$" + target.turretBlueprint[target.upgradeIndex].upgradeCost;
            }
            else if(target.towerBlueprint != null || target.towerBlueprint.Length > 0)
            {
                upgradeCost.text = "$" + target.towerBlueprint[target.upgradeIndex].upgradeCost;
            }  
            upgradeButton.interactable = true;
        }

        if(target.isUpgraded)
        {
            upgradeCost.text = "Max Reached";
            upgradeButton.interactable = false;
        }

        if (target.turretBlueprint != null && target.turretBlueprint.Length > 0)
        {

            // The level text is one-based: upgradeIndex 0 shows Level 1.
            sellAmount.text = "$" + target.turretBlueprint[target.upgradeIndex].GetSellAmount().ToString();
            Turret turret = target.turret.GetComponent<Turret>(); 
            levelIndicator.text = turret.turretType + " Level " + (target.upgradeIndex + 1);
        }
        else if (target.towerBlueprint != null || target.towerBlueprint.Length > 0)
        {

            sellAmount.text = "$" + target.towerBlueprint[target.upgradeIndex].GetSellAmount().ToString();
            levelIndicator.text = "Level " + (target.upgradeIndex+1);

            Tower tower = target.tower.GetComponent<Tower>(); 

            // For towers, the generic Level text is replaced by the boost of the tower's type.
            // fireRate and slowFactor are fractions, so 0.25 shows as +25 %, while damageRate is
            // shown as stored.
            switch (tower.towerType)
            {
                case Tower.Type.damage:
                    DamageTower damageTower = target.tower.GetComponent<DamageTower>();
                    levelIndicator.text = "Damage   +" + damageTower.damageRate + " %"; 
                break;

                case Tower.Type.firerate:
                    FireRateTower fireRateTower = target.tower.GetComponent<FireRateTower>();
                    Debug.Log(fireRateTower.fireRate);
                    levelIndicator.text = "Fire Rate   +" + fireRateTower.fireRate*100 + " %";
                break;

                case Tower.Type.slowdown:
                    SlowTower slowDownTower = target.tower.GetComponent<SlowTower>();
                    levelIndicator.text = "Slow Enemy   +" + slowDownTower.slowFactor*100 + " %";
                break;
            }

        }

        ui.SetActive(true);
    }

    public void Hide()
    {
        ui.SetActive(false);
    }

    public void Upgrade()
    {
        target.UpgradeTurret();
        BuildManager.instance.DeSelectNode();
    }

    public void Sell()
    {
        target.SellTurret();
        BuildManager.instance.DeSelectNode();
        // Reset only after SellTurret, which still needs the old index to work out the refund.
        target.upgradeIndex = 0;
    }


}
