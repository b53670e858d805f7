/*
 * Drives an enemy with a NavMeshAgent. Each frame it either chases and strikes the player when a
 * collider on playerMask lies within range, or wanders to random points across the tagged terrain.
 * Start must cache the player and the terrain bounds before Update uses them, and nextAttack holds
 * the attack timing between frames.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyDetector : MonoBehaviour
{
    public float range = 20f;
    public float rangeAttack = 2f;
    public float speed = 5f;
    public float Damage = 1f;
    public float AttackRate = 1f;
    public Animator anim;

    public LayerMask playerMask;
    private Transform player;

    //MAP
    private float terrainWidth, terrainLength, xTerrainPos, zTerrainPos;

    /// <summary>
    /// Time after which the next hit may land; it starts at 0, so the first hit in attack range
    /// lands at once.
    /// </summary>
    private float nextAttack;

    void Start()
    {
        // Objects tagged Player and Terrain must exist at Start; the terrain's size and position
        // set the wander area, so a position x of 100 and a width of 500 allow x from 100 to 600.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        Terrain terrain = GameObject.FindGameObjectWithTag("Terrain").GetComponent<Terrain>();
        terrainWidth = terrain.terrainData.size.x;
        terrainLength = terrain.terrainData.size.z;
        xTerrainPos = terrain.transform.position.x;
        zTerrainPos = terrain.transform.position.z;

    }

    // Update is called once per frame
    void Update()
    {
        CheckForPlayer();
    }

    void CheckForPlayer()
    {
        // The sphere test only sees colliders on playerMask, so detection depends on the player's
        // layer, while Move measures distance to the cached transform.
        if (Physics.CheckSphere(transform.position, range, playerMask))
        {
            Move();
        }
        else if (!GetComponent<NavMeshAgent>().pathPending && GetComponent<NavMeshAgent>().remainingDistance < 0.5f)
        {
            // A new wander point is picked only once the agent has no path pending and is within
            // 0.5 of its destination, so it reaches each point before choosing another.
            float xObj = Random.Range(xTerrainPos, xTerrainPos + terrainWidth);
            float zObj = Random.Range(zTerrainPos, zTerrainPos + terrainLength);
            // Height is sampled from the active terrain and raised by 1 so the target sits above
            // the ground.
            float yObj = Terrain.activeTerrain.SampleHeight(new Vector3(xObj, 0, zObj));
            gameObject.GetComponent<NavMeshAgent>().SetDestination(new Vector3(xObj, yObj + 1, zObj));
            gameObject.GetComponent<NavMeshAgent>().isStopped = false;
            anim.SetBool("IsWalking", true);
            anim.SetBool("IsAttacking", false);
            // We can select a random point and go the that position if our enemy dont found the player
        }


    }
    void Move()
    {
        float dist = Vector3.Distance(transform.position, player.position);
        // At a distance of exactly rangeAttack neither branch runs, and the agent and animator
        // keep their last state.
        if (dist > rangeAttack)
        {
            gameObject.GetComponent<NavMeshAgent>().isStopped = false;
            anim.SetBool("IsWalking", true);
            anim.SetBool("IsAttacking", false);
            gameObject.GetComponent<NavMeshAgent>().SetDestination(player.position);
        }
        else if (dist < rangeAttack)
        {
            anim.SetBool("IsWalking", false);
            anim.SetBool("IsAttacking", true);
            // Stopping the agent holds the enemy in place while it attacks; the chase branch
            // clears isStopped again.
            gameObject.GetComponent<NavMeshAgent>().isStopped = true;
            DealDamage();

        }
    }

    void DealDamage()
    {
        // With AttackRate 1, a hit at time 10 blocks the next until after 11, however many frames
        // the enemy spends in range.
        if (nextAttack < Time.time)
        {
            nextAttack = Time.time + AttackRate;
            player.GetComponent<HpAmmo>().TakeDamage(-1f);
        }
    }
}
