using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the current wave's number of enemies on screen from the start of a round until game over,
/// and drops the eggs enemies lay.
/// </summary>
public class SpawnController : MonoBehaviour
{
    public GameObject bigEnemyPrefab;
    public GameObject smallEnemyPrefab;
    /// <summary>
    /// Egg prefabs indexed by (int)CharacterEnemyShop.Enemy.
    /// </summary>
    public GameObject[] eggs;

    /// <summary>
    /// Viewport distance outside the view where enemies appear; Enemy culls at 0.3.
    /// </summary>
    private const float SpawnMargin = 0.1f;

    private static SpawnController instance;

    private readonly List<GameObject> enemies = new List<GameObject>();
    private bool isSpawning;

    private void Awake()
    {
        instance = this;
        GameController.OnGameStarted += StartSpawning;
        GameController.OnGameOver += StopSpawning;
        Enemy.OnOutOfScreen += EnemyOutOfScreen;
    }

    private void OnDestroy()
    {
        GameController.OnGameStarted -= StartSpawning;
        GameController.OnGameOver -= StopSpawning;
        Enemy.OnOutOfScreen -= EnemyOutOfScreen;
    }

    private void StartSpawning()
    {
        isSpawning = true;
    }

    private void StopSpawning()
    {
        isSpawning = false;
    }

    private void EnemyOutOfScreen(GameObject enemy)
    {
        enemies.Remove(enemy);
    }

    private void Update()
    {
        if (!isSpawning)
        {
            return;
        }
        int tier = LevelDesign.CurrentWaveTier;
        if (tier < 0)
        {
            return;
        }
        Wave wave = LevelDesign.Waves[tier];
        while (enemies.Count < wave.spawnInfo.enemiesOnScreen)
        {
            enemies.Add(Spawn(DrawStats(wave.enemies)));
        }
    }

    /// <summary>
    /// Picks one entry with probability proportional to its chanceToSpawn.
    /// </summary>
    private static EnemyStats DrawStats(List<EnemyStats> stats)
    {
        float total = 0;
        foreach (EnemyStats stat in stats)
        {
            total += stat.chanceToSpawn;
        }
        float roll = Random.Range(0f, total);
        foreach (EnemyStats stat in stats)
        {
            roll -= stat.chanceToSpawn;
            if (roll < 0)
            {
                return stat;
            }
        }
        return stats[stats.Count - 1];
    }

    /// <summary>
    /// Places the enemy just outside a random side of the view, headed for a random point inside
    /// it. Enemy reads the heading from localEulerAngles.z.
    /// </summary>
    private GameObject Spawn(EnemyStats stats)
    {
        GameObject enemyObject = Instantiate(stats.type == EnemyStats.Type.Big ? bigEnemyPrefab : smallEnemyPrefab);
        Enemy enemy = enemyObject.GetComponent<Enemy>();
        enemy.vel = stats.vel;
        enemy.chanceToDropEgg = stats.chanceToDropEgg;

        Vector2 from;
        float along = Random.Range(0f, 1f);
        switch (Random.Range(0, 4))
        {
            case 0: from = new Vector2(-SpawnMargin, along); break;
            case 1: from = new Vector2(1 + SpawnMargin, along); break;
            case 2: from = new Vector2(along, -SpawnMargin); break;
            default: from = new Vector2(along, 1 + SpawnMargin); break;
        }
        Vector2 to = new Vector2(Random.Range(0.2f, 0.8f), Random.Range(0.2f, 0.8f));

        Vector3 start = ViewportToWorld(from);
        Vector3 target = ViewportToWorld(to);
        enemyObject.transform.position = start;
        float angle = Mathf.Atan2(target.y - start.y, target.x - start.x) * 180 / Mathf.PI;
        enemyObject.transform.localEulerAngles = new Vector3(0, 0, angle);
        return enemyObject;
    }

    /// <summary>
    /// Maps a viewport point to the world through the orthographic main camera.
    /// </summary>
    private static Vector3 ViewportToWorld(Vector2 viewport)
    {
        Camera camera = Camera.main;
        float halfHeight = camera.orthographicSize;
        float halfWidth = halfHeight * Screen.width / Screen.height;
        Vector3 center = camera.transform.position;
        return new Vector3(center.x + (viewport.x * 2 - 1) * halfWidth, center.y + (viewport.y * 2 - 1) * halfHeight, 0);
    }

    public static void SpawnCoin(Vector3 position, CharacterEnemyShop.Enemy enemy)
    {
        GameObject egg = Instantiate(instance.eggs[(int)enemy]);
        egg.transform.position = position;
    }
}
