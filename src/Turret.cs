/*
 * Aims at and fires on the nearest living enemy within range. UpdateTarget picks the target twice
 * a second. Each frame, Update turns the head toward the target and then either fires bullets on a
 * countdown, cycling through up to four fire points, or, for laser turrets, applies damage and
 * slow continuously while drawing a beam. Start records the base fireRate and damageOverTime that
 * FireRateTower and DamageTower add their bonuses to. It also finds the head, barrel, fire points
 * and muzzle among the children by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Turret : MonoBehaviour
{
    private Transform target;
    private Transform barrel;
    private Transform head;

    private Transform firePoint;
    private Transform firePoint2;
    private Transform firePoint3;
    private Transform firePoint4;

    private GameObject muzzle;

    [Header("Use bullet(default)")]
    [HideInInspector]
    public float startFireRate;
    /// <summary>
    /// Seconds until the next shot, which count down only while a target is held.
    /// </summary>
    public float fireCountDown = 0;

    [Header("Unity Setup")]
    private string enemyTag = "Enemy";

    [Header("General")]
    public float range = 15f;
    public float fireRate = 1;

    private Enemy targetEnemy;
    public Color rangeColor;
    public int turretBarrels;
    /// <summary>
    /// The number of the fire point that fires next, from 1 to turretBarrels; it counts down and
    /// wraps around.
    /// </summary>
    int currentFirepointIndex;

    public Type turretType;
    public enum Type
    {
        bullet, missile, laser
    }

    public GameObject bulletPrefab;
    public AudioClip bulletSound;

    [Header("Use Laser")]
    public bool useLaser = false;
    public float slowPercent = .5f;
    /// <summary>
    /// Damage per second while the beam is on target, because Laser scales it by the frame time.
    /// </summary>
    public int damageOverTime = 30;
    /// <summary>
    /// Set in Start, and DamageTower sets damageOverTime to this value plus its bonus.
    /// </summary>
    public int startDamageOverTime;
    public LineRenderer lineReneder;
    public ParticleSystem impactEffect;
    public Light impactLight;
    public AudioClip LaserSound;

    void Start()
    {
        // Starts at the highest barrel number, so a four-barrel turret fires from firePoint4
        // first.
        currentFirepointIndex = turretBarrels;
        InvokeRepeating("UpdateTarget", 0f, 0.5f);
        startFireRate = fireRate;
        startDamageOverTime = damageOverTime;
        // Passing true includes inactive children, so a muzzle that is disabled in the prefab is
        // still found.
        Transform[] children = gameObject.GetComponentsInChildren<Transform>(true);
        foreach (Transform trans in children)
        {
            if (trans.name == "head")
            {
                head = trans.gameObject.transform;
            }
            if (trans.name == "barrel")
            {
                barrel = trans.gameObject.transform;
            }
            if (trans.name == "firePoint")
            {
                firePoint = trans.gameObject.transform;
            }
            // Extra fire points are looked up only when turretBarrels says they exist, so with 2
            // barrels firePoint3 and firePoint4 stay null.
            if (trans.name == "firePoint2" && turretBarrels > 1)
            {
                firePoint2 = trans.gameObject.transform;
            }
            if (trans.name == "firePoint3" && turretBarrels > 2)
            {
                firePoint3 = trans.gameObject.transform;
            }
            if (trans.name == "firePoint4" && turretBarrels > 3)
            {
                firePoint4 = trans.gameObject.transform;
            }
            if (trans.name == "muzzle")
            {
                muzzle = trans.gameObject;
            }

        }
    }

    void UpdateTarget()
    {
        GameObject[] enemy = GameObject.FindGameObjectsWithTag(enemyTag);
        float shortestDistance = Mathf.Infinity;
        GameObject nearestEnemy = null;

        foreach (GameObject go in enemy)
        {
            Animator ani = go.GetComponent<Animator>();
            float distanceToEnemy = Vector3.Distance(transform.position, go.transform.position);
            // An enemy whose Animator "die" integer is above zero counts as dead and is never
            // chosen.
            bool isDead = ani.GetInteger("die") > 0;
            if (distanceToEnemy < shortestDistance && !isDead)
            {
                shortestDistance = distanceToEnemy;
                nearestEnemy = go;
            }
        }

        // The nearest living enemy is chosen first and only then checked against range, so if it
        // is out of range the turret gets no target at all.
        if (nearestEnemy != null && shortestDistance <= range)
        {
            target = nearestEnemy.transform;
            targetEnemy = nearestEnemy.GetComponent<Enemy>();
        }
        else 
        {
            target = null;
        }
    }
    void Update()
    {
        if (target == null)
        {
            //Laser
            if (useLaser)
            {
                // Checking enabled makes the beam, impact particles and light switch off once, not
                // on every frame.
                if (lineReneder.enabled)
                {
                    lineReneder.enabled = false;
                    impactEffect.Stop();
                    impactLight.enabled = false;
                }
            }
            return;
        }

        LockOnTarget();
        //Laser
        if (useLaser)
        {
            Laser();
        }
        else 
        {
            // A shot fires when the countdown reaches zero, and the next one waits 1 / fireRate /
            // turretBarrels seconds. For example, fireRate 2 with 4 barrels gives 0.125 s between
            // shots, so each barrel fires every 0.5 s.
            if (fireCountDown <= 0f)
            {
                Shoot();
                fireCountDown = 1f / fireRate / turretBarrels;
            }
            
            // The decrement comes after the check, so the countdown can go slightly below zero
            // before the next shot.
            fireCountDown -= Time.deltaTime;

        }
    }

    void Laser() 
    {
        // Scaling by frame time gives damage per second, so damageOverTime 30 at 60 fps deals 0.5
        // per frame.
        targetEnemy.takeDamage(damageOverTime * Time.deltaTime);
        targetEnemy.Slow(slowPercent);

        // The effects and the sound start only when the beam switches on, not on every frame.
        if (!lineReneder.enabled)
        {
            lineReneder.enabled = true;
            impactEffect.Play();
            impactLight.enabled = true;
            SoundManager.instance.PlaySfx(LaserSound);
        }

        // The beam end takes the target's x and z but the fire point's height, so the beam stays
        // level.
        Vector3 position2 = new Vector3(target.position.x, firePoint.position.y, target.position.z);

        lineReneder.SetPosition(0, firePoint.position);
        lineReneder.SetPosition(1, position2);

        Vector3 dir = firePoint.position - position2;
        // The impact effect is placed 0.01 units back along the beam toward the turret and faces
        // the fire point.
        impactEffect.transform.position = position2 + dir.normalized * .01f;
        impactEffect.transform.rotation = Quaternion.LookRotation(dir);
    }

    void LockOnTarget()
    {
        Vector3 dir = target.position - transform.position;
        Quaternion lookRotation = Quaternion.LookRotation(dir);
        // A factor of Time.deltaTime * 10 moves the head about 17% of the remaining angle per
        // frame at 60 fps.
        Vector3 rotation = Quaternion.Lerp(head.rotation, lookRotation, Time.deltaTime * 10f).eulerAngles;
        // Only the yaw is kept, so the head turns horizontally and never tilts.
        head.transform.rotation = Quaternion.Euler(0f, rotation.y, 0f);
    }

    void Shoot()
    {
        Transform point;
        // Any index outside 1 to 4, such as when turretBarrels is 0, falls back to firePoint.
        switch(currentFirepointIndex)
        {
            case 1: point = firePoint;
                break;
            case 2: point = firePoint2;
                break;
            case 3: point = firePoint3;
                break;
            case 4: point = firePoint4;
                break;
            default: point = firePoint;
                break;
        }
        GameObject bulletGO = Instantiate(bulletPrefab, point.position, point.rotation);
        Bullet bullet = bulletGO.GetComponent<Bullet>();
      
       
        SoundManager.instance.PlaySfx(bulletSound);

        if (bullet != null && bulletGO != null)
        {
            //bullets to target
            bullet.Seek(target, firePoint);
        }
        if (muzzle != null)
        {
            muzzle.SetActive(true);
            muzzle.transform.position = point.position;
            // The muzzle flash moves to the barrel that fired, and DisableMuzzle hides it again
            // after 0.03 s.
            StartCoroutine(DisableMuzzle());
        }
        // With three barrels the index runs 3, 2, 1, 3, and a single-barrel turret stays on 1.
        if (turretBarrels > 1)
        {
            currentFirepointIndex--;
            if (currentFirepointIndex < 1)
            {
                currentFirepointIndex = turretBarrels;
            }
        }

    }

    IEnumerator DisableMuzzle()
    {
        yield return new WaitForSeconds(0.03f);
        muzzle.SetActive(false);
    }
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, range);
    }
}
