using UnityEngine;

/// <summary>
/// Flies at the target it was given and damages its enemy on arrival; with the target gone it is
/// destroyed.
/// </summary>
public class Bullet : MonoBehaviour
{
    private Transform target;

    public float speed = 70f;
    public int damage = 50;
    // Base damage, so a damage tower sets base plus bonus instead of stacking.
    [HideInInspector]
    public int startDamage;

    void Awake()
    {
        startDamage = damage;
    }

    public void Seek(Transform _target, Transform firePoint)
    {
        target = _target;
        transform.rotation = Quaternion.LookRotation(target.position - firePoint.position);
    }

    void Update()
    {
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }

        Vector3 dir = target.position - transform.position;
        float distanceThisFrame = speed * Time.deltaTime;
        if (dir.magnitude <= distanceThisFrame)
        {
            HitTarget();
            return;
        }
        transform.position = transform.position + dir.normalized * distanceThisFrame;
    }

    void HitTarget()
    {
        target.GetComponent<Enemy>().takeDamage(damage);
        Destroy(gameObject);
    }
}
