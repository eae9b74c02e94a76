/*
 * Runs a level's waves. After a 10-second countdown, a wave starts only when the GameManager's
 * enemy list is empty and no wave is still spawning. It then spawns waveSize enemies, one per
 * second, at random spawn points, and sends each one toward this object. The difficulty rises by 2
 * per wave, capped at difficulty, which widens the range of enemy prefabs that can be picked. Once
 * all waveAmount waves have begun, the GameManager on the same object is told this is the last
 * wave.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{

    public GameObject[] spawnPoints;
    public GameObject[] enemies;

    public int waveSize;
    public int waveAmount;
    public int difficulty;
    public string levelIntroText;
    public GUIStyle style;

    private int currentWaveDifficulty;

    private int waveCount = 0;
    private int enemyCount = 0;
    private float nextEnemyCount;
    private bool startSoundPlayed = false;

    private float timeToStart;

    private bool spawningEnemies = false;

    void Start()
    {
        timeToStart = 10;
    }

    // Update is called once per frame
    void Update()
    {
        timeToStart -= Time.deltaTime;

        if (timeToStart < 0 && gameObject.GetComponent<GameManager>().enemies.Count == 0 && waveCount < waveAmount && spawningEnemies == false)
        {
            spawningEnemies = true;
            waveCount += 1;
            // Example with difficulty 5: the caps run 2, 4, 5, 5 and so on. Because Range excludes
            // the top value, wave 1 picks only index 0 or 1.
            currentWaveDifficulty += 2;

            if (currentWaveDifficulty >= difficulty)
            {
                currentWaveDifficulty = difficulty;
            }
        }
        else if (waveCount == waveAmount)
        {
            // This is set once the final wave has begun, even while its enemies are still
            // spawning.
            gameObject.GetComponent<GameManager>().lastWave = true;
        }

        if (spawningEnemies)
        {
            nextEnemyCount += Time.deltaTime;
            // Spawning happens at most once a second; the second branch then ends the wave and
            // resets the count for the next one.
            if (enemyCount < waveSize && nextEnemyCount > 1)
            {
                int enemyType = UnityEngine.Random.Range(0, currentWaveDifficulty);
                int spawnPoint = UnityEngine.Random.Range(0, spawnPoints.Length);

                SpawnEnemy(enemyType, spawnPoint);
                nextEnemyCount = 0;
                enemyCount += 1;
            }
            else if (enemyCount >= waveSize)
            {
                enemyCount = 0;
                spawningEnemies = false;
            }
        }
    }

    private void SpawnEnemy(int enemyType, int enemySpawn)
    {
        GameObject enemy = (GameObject)Instantiate(enemies[enemyType], spawnPoints[enemySpawn].transform.position, new Quaternion(0, 0, 0, 0));
        enemy.GetComponent<NavMeshAgent>().SetDestination(transform.position);
        // Each enemy gets the manager so it can remove itself from the list when it dies.
        enemy.GetComponent<Enemy>().gameManager = gameObject.GetComponent<GameManager>();
        gameObject.GetComponent<GameManager>().enemies.Add(enemy);
    }

    void OnGUI()
    {

        if (timeToStart > 5 && Time.timeScale != 0)
        {
            GUI.Label(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 20, 200, 40), levelIntroText, style);
        }
        else if (timeToStart > 0 && Time.timeScale != 0)
        {
            // The cast truncates, so 4.3 seconds left displays as 5.
            GUI.Label(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 20, 200, 40), ((int)timeToStart + 1).ToString(), style);
        }

        // The start sound plays once, 3 seconds before the first wave may begin.
        if (timeToStart < 3 && startSoundPlayed == false)
        {
            GetComponent<AudioSource>().Play();
            startSoundPlayed = true;
        }
    }

}
