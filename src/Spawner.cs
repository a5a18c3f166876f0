/*
 * Keeps a fixed pool of obstacle copies, built at Start as children of the spawner, and reuses
 * them in turn. While the game runs, a timer adds up frame time. Once it passes 2.5 seconds, the
 * next obstacle is set moving and placed at the spawner's x at a random height, and the timer
 * restarts.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{

    public Vector2 minMaxSpawnPositionY;
    public GameObject obstaclePrefab;

    public int obstacleAmount;

    GameObject[] obstacles;
    int current;

    float spawnTimer;
    float spawnRate = 2.5f;

    void Start()
    {
        obstacles = new GameObject[obstacleAmount];
        for (int i = 0; i < obstacleAmount; i++)
        {
            obstacles[i] = Instantiate(obstaclePrefab, transform.position, Quaternion.identity);

            obstacles[i].transform.parent = transform;
        }

    }

    void Update()
    {
        if (!GameManager.instance.gamePaused)
        {
            Spawn();
        }

    }

    void Spawn()
    {
        if (spawnTimer > spawnRate)
        {
            // Wraps the index before use: with 3 obstacles it cycles 0, 1, 2, 0.
            if (current >= obstacleAmount)
            {
                current = 0;
            }
            obstacles[current].GetComponent<Pilon>().canMove = true;
            RandomizePosition();


            spawnTimer = 0;
            current++;
        }
        else
        {
            spawnTimer = spawnTimer + Time.deltaTime;
        }

    }

    void RandomizePosition()
    {
        obstacles[current].transform.position = new Vector2(transform.position.x,
                                                Random.Range(minMaxSpawnPositionY.x,
                                                            minMaxSpawnPositionY.y));
    }

}
