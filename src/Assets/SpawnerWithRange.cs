/*
 * Spawns enemies at random points on a terrain. A regular enemy appears every spawnRate seconds
 * until spawnedEnemy reaches maxEnemySpawn, and one boss appears when the player's kill count is a
 * positive multiple of 50.
 */
using UnityEngine;

public class SpawnerWithRange : MonoBehaviour
{
    [SerializeField]
    public Terrain terrain;
    [SerializeField]
    public GameObject[] enemy;
    public int maxEnemySpawn;

    public float spawnRate;
    /// <summary>
    /// The first regular spawn waits until game time reaches at least 3 seconds.
    /// </summary>
    private float nextSpawn = 3f;

    public float minDistanceToSpawn, maxDistanceToSpawn;
    public float yOffsetObjects;

    public int spawnedEnemy;
    private float terrainWidth, terrainLength, xTerrainPos, zTerrainPos;


    public bool BossisSpawned;
    // Start is called before the first frame update
    void Start()
    {
        terrainWidth = terrain.terrainData.size.x;
        terrainLength = terrain.terrainData.size.z;
        xTerrainPos = terrain.transform.position.x;
        zTerrainPos = terrain.transform.position.z;

    }

    // Update is called once per frame
    void Update()
    {
        SpwanEnemy();    
    }
    void SpwanEnemy()
    {
        // While Kills sits on a multiple of 50, the regular branch is skipped. At 50 the boss
        // spawns once and counts as 5 enemies, and regular spawns resume at 51. Because
        // BossisSpawned stays true, reaching 100 only pauses regular spawning again.
        if(GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().Kills%50==0 && GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().Kills > 0)
        {
            if (!BossisSpawned)
            {

                BossisSpawned = !BossisSpawned;
                Instantiate(enemy[2], FindaPointToSpawn(), Quaternion.identity);
                spawnedEnemy += 5;
            }
        }
        else if (nextSpawn <= Time.time && spawnedEnemy < maxEnemySpawn)
        {
            nextSpawn = Time.time + spawnRate;
            // Integer Random.Range excludes its upper bound, so only enemy[0] or enemy[1] appear
            // here.
            Instantiate(enemy[Random.Range(0,2)], FindaPointToSpawn(), Quaternion.identity);
            spawnedEnemy++;


        }


    }
    Vector3 FindaPointToSpawn()
    {
        Vector3 spawnPos = new Vector3();
        // The far 5 units of each axis are left out of the spawn range.
        spawnPos.x = Random.Range(xTerrainPos, xTerrainPos + terrainWidth - 5);
        spawnPos.z = Random.Range(zTerrainPos, zTerrainPos + terrainLength - 5);
        spawnPos.y = Terrain.activeTerrain.SampleHeight(new Vector3(spawnPos.x, 0, spawnPos.z));
        spawnPos.y = spawnPos.y + yOffsetObjects;


        return spawnPos;
    }
}
