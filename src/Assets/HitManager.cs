/*
 * Keeps an enemy's hit points and, once they reach zero, gives the player kills and gold, updates
 * the tagged spawner's count, may drop items and destroys the enemy. TakeDamage is the entry
 * point, and each call checks for death at once.
 */
using UnityEngine;

public class HitManager : MonoBehaviour
{
    [SerializeField]
    public GameObject[] drops;
    /// <summary>
    /// Percent weight for each entry in drops at the same index; it must have no more entries than
    /// drops.
    /// </summary>
    public float[] dropRates;
    public float Hp;

    public void TakeDamage(float Damage)
    {
        Hp = Hp - Damage;
        Die();
    }
    void Die()
    {
        if (Hp <= 0)
        {
            // Bosses give 15 kills and 100 to 149 gold, free the spawner's boss slot and count as
            // 5 spawned enemies; other enemies give 1 kill and 1 to 4 gold.
            if (gameObject.tag == "Boss")
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().Kills += 15 ;
                GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().GiveGold(Random.Range(100, 150));
                GameObject.FindGameObjectWithTag("Respawn").GetComponent<SpawnerWithRange>().BossisSpawned = false;
                ReduceSpawnedEnemy(5);

            }
            else
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().Kills ++;
                GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().GiveGold(Random.Range(1, 5));
                ReduceSpawnedEnemy(1);
            }
            DropanItem();
            GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().SetTexts();
            Destroy(gameObject);


        }
    }
    void DropanItem()
    {
        // The integer overload yields 1 to 99, and the rates are laid end to end: with {20, 30}, a
        // roll of 10 drops item 0, 35 drops item 1 and 60 drops nothing, while 20 lies on both
        // inclusive edges, so both items drop.
        float pourcentage = Random.Range(1, 100);
        float min = 0;
        int counter = 0;
        foreach (float rate in dropRates)
        {
            if (min <= pourcentage && pourcentage <= rate + min)
            {
                Instantiate(drops[counter], new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z), Quaternion.identity);

            }
            counter++;
            min += rate;


        }
    }
    void ReduceSpawnedEnemy(int count)
    {
        GameObject.FindGameObjectWithTag("Respawn").GetComponent<SpawnerWithRange>().spawnedEnemy -= count;
    }
}
