/*
 * Spawns enemies at random spawn points, using no point twice until all have been used. Each enemy
 * is parented here and its MoveTo is wired to the player and the move points. Start waits 7
 * seconds before spawning enemyStartCnt enemies. After that, each EnemyDestroyed call schedules
 * one or two replacements. enemyCurCnt counts enemies that are alive or already scheduled.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemiesHolder : MonoBehaviour
{

    public  int enemyMaxCnt = 6;
    public int enemyStartCnt = 2;
    public Transform movePointHolder;
    public GameObject enemyPrefab;
    public GameObject[] spawnPoints;
    /// <summary>
    /// Spawn points not yet used in the current round, refilled from spawnPoints.
    /// </summary>
    List<GameObject> remainingSpawnPoints = new List<GameObject>(10);
    int lastSpawnInd;
    int enemyCurCnt;
    // Start is called before the first frame update
    void Start()
    {
        ResetSpawnCount();
        Invoke("InitEnemies",7f);
    }

    void InitEnemies()
    {
        for(int x=0; x<enemyStartCnt; x++)
        {
            enemyCurCnt++;
            SpawnEnemy();
        }
    }

    void SpawnEnemy()
    {
      int randomSpawn = Random.Range(0,remainingSpawnPoints.Count);
      Vector3 pos = remainingSpawnPoints[randomSpawn].transform.position;
      pos.y+=2f;
      remainingSpawnPoints.RemoveAt(randomSpawn);

      // Refilling as soon as the last point is taken keeps the pool filled for the next spawn.
      if(remainingSpawnPoints.Count==0)
      {
          ResetSpawnCount();
      }

     GameObject newEnemy = Instantiate(enemyPrefab,pos,Quaternion.identity);
      newEnemy.transform.parent = this.transform;
     MoveTo mTo = newEnemy.GetComponent<MoveTo>(); 
     // Needs CharInteraction.Instance to be set, so the player's Start must already have run.
     mTo.player = CharInteraction.Instance.transform;
     mTo.movePointHolder = movePointHolder;
     mTo.Init();
    }

    public void EnemyDestroyed()
    {
        enemyCurCnt--;

        // The integer Range excludes its upper bound, giving 1 or 2.
        int spawnCount = Random.Range(1,3);

        for(int x=0; x<spawnCount; x++)
        {
            enemyCurCnt++;
            Invoke("SpawnEnemy",0.3f+0.2f*x);

            // Starting at 6 of 6, a destroy drops the count to 5. With 2 rolled, the first spawn
            // brings it back to 6 and the loop breaks, so only one spawn is scheduled.
            if(enemyCurCnt>=enemyMaxCnt)
            {
                break;
            }
        }
    }

    void ResetSpawnCount()
    {
        for(int x=0; x<spawnPoints.Length; x++)
        {
            remainingSpawnPoints.Add(spawnPoints[x]);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
