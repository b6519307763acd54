using UnityEngine;

public class SlowTower : MonoBehaviour
{
    public float towerRange;

    /// <summary>
    /// Passed unchanged to Enemy.Slow each frame; ResetSlowDown sets it to zero.
    /// </summary>
    public float slowFactor;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        SlowEnemy();
    }

    public void SlowEnemy()
    {
        // Runs every frame; any collider whose tag is "Enemy" must carry an Enemy component or
        // Slow throws.
        Collider[] enemyEntities = Physics.OverlapSphere(transform.position, towerRange);
        foreach (Collider enemy in enemyEntities)
        {
            if (enemy.tag == "Enemy")
            {
                Slow(enemy.transform);
            }
        }
    }
    void Slow(Transform enemy)
    {
        enemy.GetComponent<Enemy>().Slow(slowFactor);
    }

    public void ResetSlowDown()
    {
        slowFactor = 0;
        // Re-applies the slow immediately with the zeroed factor, so enemies in range get Slow(0)
        // now rather than waiting for the next Update.
        SlowEnemy();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, towerRange);

    }

}
