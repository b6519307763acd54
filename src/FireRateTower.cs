/*
 * Speeds up nearby turrets. Once a second it sets the fireRate of each "Turret"-tagged collider
 * within towerRange to that turret's startFireRate plus this tower's fireRate. ResetFireRate
 * zeroes the bonus and applies it again, while ResetFireRate1 restores base rates and keeps the
 * bonus.
 */
using UnityEngine;

public class FireRateTower : MonoBehaviour
{
    public float fireRate;
    public float towerRange;
    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("IncreaseFireRate", 0f, 1f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void IncreaseFireRate()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, towerRange);
        foreach(Collider target in colliders)
        {
            if (target.tag == "Turret")
            {
                ChangeFireRate(target.transform, fireRate);
            }
            
        }
    }

    void ChangeFireRate(Transform turret, float fireRate)
    {
        Turret turretScript = turret.GetComponent<Turret>();
        // Each tick overwrites the value instead of adding to it, so a base of 1 with a bonus of
        // 0.5 stays at 1.5.
        turretScript.fireRate = turretScript.startFireRate + fireRate;
    }
    public void ResetFireRate1()
    {
        Debug.Log("slow enemy");
        Collider[] colliders = Physics.OverlapSphere(transform.position, towerRange);
        foreach (Collider target in colliders)
        {
            if (target.tag == "Turret")
            {
                // The fireRate field is left unchanged here, so the next one-second tick applies
                // the boost again.
                ChangeFireRate(target.transform, 0);
            }

        }
    }
    public void ResetFireRate()
    {
        fireRate = 0;
        IncreaseFireRate();

    }
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, towerRange);
    }
}
