using UnityEngine;

/// <summary>
/// Walks the waypoints at its speed; dies once at zero health, or costs a life at the exit.
/// </summary>
public class Enemy : MonoBehaviour
{
    public float startSpeed = 10f;
    [HideInInspector]
    public float speed;
    public float startHealth = 100f;
    [HideInInspector]
    public float health;
    public int worth = 50;

    private Transform target;
    private int wavepointIndex = 0;
    private bool isDead = false;
    private Animator animator;

    // Health is set on arrival, so a hit before the first frame counts.
    void Awake()
    {
        health = startHealth;
        animator = GetComponent<Animator>();
    }

    void Start()
    {
        speed = startSpeed;
        target = Waypoints.points[0];
    }

    public void takeDamage(float amount)
    {
        health -= amount;
        if (health <= 0 && !isDead)
        {
            Die();
        }
    }

    /// <summary>
    /// Lasts one move: Update puts the speed back, so a tower or laser has to keep applying it.
    /// </summary>
    public void Slow(float pct)
    {
        speed = startSpeed * (1f - pct);
    }

    void Die()
    {
        isDead = true;
        // Turret skips enemies whose "die" integer is above zero.
        animator.SetInteger("die", 1);
        PlayerStats.Money += worth;
        WaveSpawner.enemiesAlive--;
        Destroy(gameObject, 1f);
    }

    void Update()
    {
        if (isDead)
        {
            return;
        }
        Vector3 dir = target.position - transform.position;
        float step = speed * Time.deltaTime;
        if (dir.magnitude <= step)
        {
            transform.position = target.position;
            GetNextWaypoint();
        }
        else
        {
            transform.position = transform.position + dir.normalized * step;
        }
        speed = startSpeed;
    }

    void GetNextWaypoint()
    {
        if (wavepointIndex >= Waypoints.points.Length - 1)
        {
            EndPath();
            return;
        }
        wavepointIndex++;
        target = Waypoints.points[wavepointIndex];
    }

    void EndPath()
    {
        isDead = true;
        PlayerStats.Lives--;
        WaveSpawner.enemiesAlive--;
        Destroy(gameObject);
    }
}
