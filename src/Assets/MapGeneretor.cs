/*
 * Builds a Perlin-noise heightmap for this object's Terrain, then scatters tree, grass and stone
 * prefabs at random points on it. Start caches the terrain size and position after the new data is
 * applied and before spawning, because the spawn loop draws its positions from those cached
 * bounds.
 */
using UnityEngine;

public class MapGeneretor : MonoBehaviour
{
    public int depth = 10;
    public int width = 64;
    public int height = 64;

    public float scale = 5f;
    public float xOffset;
    public float yOffset;

    public float HeightToSpawnTrees = 1f;

    public float yOffsetObjects = 0.5f;

    [SerializeField]
    public GameObject[] trees;
    public int Tree;

    [SerializeField]
    public GameObject[] Grasses;
    public int[] Grass;

    [SerializeField]
    public GameObject[] Stones;
    public int Stone;

    private float terrainWidth, terrainLength, xTerrainPos, zTerrainPos;
    // Start is called before the first frame update
    void Start()
    {
        Terrain terrain = GetComponent<Terrain>();
        terrain.terrainData = GenerateDataForTerrain(terrain.terrainData);

        terrainWidth = terrain.terrainData.size.x;
        terrainLength = terrain.terrainData.size.z;
        xTerrainPos = terrain.transform.position.x;
        zTerrainPos = terrain.transform.position.z;

        SpawnObjectsOnTerrain();
    }
   
    TerrainData GenerateDataForTerrain(TerrainData terrainData)
    {
        terrainData.heightmapResolution = width;
        terrainData.size = new Vector3(width,depth,height);
        // Heights are fractions of the terrain's vertical size: a noise value of 0.5 with depth 10
        // stands 5 units high.
        terrainData.SetHeights(0, 0, GenerateHight());
        return terrainData;
    
    }

    float[,] GenerateHight()
    {
        float[,] hights = new float[width, height];
        for (int x =0;x<width;x++)
        {
            for (int y =0;y<height;y++)
            {
                hights[x, y] = CalculateHeight(x, y);
            }
        }
        return hights;
    }
    float CalculateHeight(int x , int y )
    {
        // Sample point example: x 32 with width 64 and scale 5 gives 0.5 times 5, which is 2.5,
        // plus xOffset. A larger scale packs more hills into the map, and the offsets move to a
        // different patch of noise.
        float xCord = (float)x / width * scale + xOffset;
        float yCord = (float)y / width * scale + yOffset;
        return (Mathf.PerlinNoise(xCord, yCord));
    }

    void SpawnObjectsOnTerrain()
    {
        
        generateObjectOnTerrain(trees, Tree, "Tree");
        generateObjectOnTerrain(Grasses, 1, "Grass");
        generateObjectOnTerrain(Stones, Stone, "Stone");


    }

    void generateObjectOnTerrain(GameObject[] objs, int number,string type)
    {
        int i = 0;
        foreach (GameObject i_item in objs)
        {
            // Trees and stones use one count for every prefab, while each grass prefab takes its
            // own count from Grass at the same index. The number passed in for grass is therefore
            // replaced, and Grass needs as many entries as Grasses.
            if (type == "Grass")
            {
                number = Grass[i];
            }
            for (int j = 0; j < number; j++)
            {
                float xObj = Random.Range(xTerrainPos, xTerrainPos + terrainWidth);
                float zObj = Random.Range(zTerrainPos, zTerrainPos + terrainLength);
                // Height is read from the active terrain at the random point and then raised by
                // yOffsetObjects, and each object gets a random turn about the vertical axis.
                float yObj = Terrain.activeTerrain.SampleHeight(new Vector3(xObj, 0, zObj));

                yObj = yObj + yOffsetObjects;
                GameObject obj = Instantiate(i_item, new Vector3(xObj, yObj, zObj), Quaternion.identity);
                obj.transform.localRotation = Quaternion.Euler(new Vector3(0, Random.Range(0f, 360f), 0));
            }
            i++;
        }

    }

}
