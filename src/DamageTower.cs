/*
 * Boosts the damage of nearby bullets and laser turrets. Every 0.2 seconds it finds the colliders
 * within towerRange of the tower and adds damageRate to the base damage of those tagged "Bullet"
 * or "Turret". ResetDamage zeroes the bonus and applies it again at once.
 */
using UnityEngine;

public class DamageTower : MonoBehaviour
{
    public int damageRate;
    public float towerRange;
    // Start is called before the first frame update
    void Start()
    {
        // The first run is immediate and later runs come every 0.2 s, so a bullet spawned inside
        // the range gets the bonus within a fifth of a second.
        InvokeRepeating("IncreasedamageRate", 0f, 0.2f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void IncreasedamageRate()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, towerRange);
        foreach(Collider target in colliders)
        {
            if (target.tag == "Bullet")
            {
                ChangedamageRate(target.transform, damageRate);
            }
            
        }
        //turret
        foreach (Collider target in colliders)
        {
            if (target.tag == "Turret")
            {
                ChangedamageRateLaser(target.transform, damageRate);
            }

        }
    }

    void ChangedamageRate(Transform bullet, int damageRate)
    {
        if(bullet == null)
        {
            return;
        }
        Bullet bulletScript = bullet.GetComponent<Bullet>();
        if(bulletScript == null)
        {
            return;
        }
        // The value is built from startDamage, not the current damage, so repeated ticks never
        // stack: with startDamage 20 and damageRate 5, the bullet stays at 25.
        bulletScript.damage = bulletScript.startDamage + damageRate;
    }
    void ChangedamageRateLaser(Transform turret, int damageRate)
    {
        if (turret == null)
        {
            return;
        }
        Turret turretScript = turret.GetComponent<Turret>();

        // Only laser turrets change here, because bullet turrets get their bonus through the
        // bullets they fire.
        if (turretScript.useLaser)
        {
            turretScript.damageOverTime = turretScript.startDamageOverTime + damageRate;
        }
    }

    public void ResetDamage()
    {
        damageRate = 0;
        // A tick with a bonus of zero sets each bullet and laser turret in range back to its base
        // value.
        IncreasedamageRate();

    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, towerRange);
    }
}
