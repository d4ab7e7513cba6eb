/*
 * Spawns waves of linked enemy pairs from six points at the world's right edge, mirrored above and
 * below y = 0. StartWave rolls a row layout for each column and queues the wave. Update pops the
 * front column of the oldest unfinished wave each interval and spawns a pair per chosen row. After
 * numColumns columns it runs the finish callback, stops, and may add a random-monster pair. Every
 * spawned enemy is kept in spawns for JumpForward and RemoveSpawns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public SpawnPoint[] spawnPoints;

    float cameraRightBound;

    float interval;
    float prevTime;
    float count;
    float numColumns;
    float timeAcross;
    bool canSpawn;

    int waveNum;

    Action waveSpawnFinishedCallback;
    List<Enemy> spawns;
    List<List<Column>> waveList;

    private struct Column
    {
        public bool top;
        public bool mid;
        public bool btm;

        public int numSpawns;
    }

    /// <summary>
    /// Returns the number of pairs the wave will spawn, one per chosen row; for example, columns
    /// with 1, 3 and 2 rows give 6. The wave is appended to waveList, so it plays after any columns
    /// still queued.
    /// </summary>
    public int StartWave(int waveNumber, int columns, float intervalBetweenColumn, float timeAcrossWave, Action spawnFinishCallback)
    {
        count = 0;
        numColumns = columns;
        interval = intervalBetweenColumn;
        timeAcross = timeAcrossWave;
        canSpawn = true;
        waveNum = waveNumber;

        waveSpawnFinishedCallback = spawnFinishCallback;

        List<Column> newColumn = new List<Column>();
        int numWaveSpawns = 0;

        for (int i = 0; i < numColumns; i++) {

            Column c = DetermineColumnSpawns();
            newColumn.Add(c);

            numWaveSpawns += c.numSpawns;
        }

        waveList.Add(newColumn);

        return numWaveSpawns;
    }

    public void JumpForward()
    {
        foreach (var spawn in spawns)
        {
            spawn.JumpForward();
        }
    }

    public void RemoveSpawns()
    {
        foreach(var spawn in spawns) {
            spawn.RemoveImmediately();
        }

        InitVariables();

        canSpawn = false;
    }

    private void InitVariables()
    {
        prevTime = Time.timeSinceLevelLoad;
        spawns = new List<Enemy>();
        waveList = new List<List<Column>>();
    }


    IEnumerator Start()
    {
        yield return new WaitUntil(() => GameManager.Instance.IsReady);

        InitVariables();

        var pos = this.transform.position;
        pos.x = GameManager.Instance.WorldRightBound;
        transform.position = pos;

        var height = GameManager.Instance.WorldTopBound;
        var padding = 0.6f;
        // With a top bound of 5, the range is 0.6 to 4.4 and the heights are 0.79, 2.5 and 4.21.
        var spawnPositions = new[]
        {
            Mathf.Lerp(padding, height - padding, 0.05f),
            Mathf.Lerp(padding, height - padding, 0.5f),
            Mathf.Lerp(padding, height - padding, 0.95f),
        };
        int spawnPosIndex = spawnPositions.Length - 1;

        // Points 0–2 take the heights from highest to lowest, and points 3–5 take the same heights
        // negated from lowest to highest. This makes 0 and 5, 1 and 4, and 2 and 3 the mirror
        // pairs that SpawnTop, SpawnMid and SpawnBtm use.
        for (var i=0;i<spawnPoints.Length;++i)
        {
            if (i == 3)
                spawnPosIndex = 0;
            var pos1 = spawnPoints[i].transform.position;
            pos1.y = i < 3  ? spawnPositions[spawnPosIndex] : -spawnPositions[spawnPosIndex];
            spawnPoints[i].transform.position = pos1;
            if (i < 3)
                spawnPosIndex--;
            else
                spawnPosIndex++;
        }
    }

    void Update()
    {
        if (!canSpawn) return;

        // Pushing prevTime forward by each paused frame keeps the gap from growing, so a column
        // does not spawn the instant play resumes.
        if(GameManager.Instance.IsPaused || GameManager.Instance.isGettingRandomMonster) {
            prevTime += Time.deltaTime;
            return;
        }

        float currTime = Time.timeSinceLevelLoad;

        if (currTime - prevTime >= interval) {

            // prevTime takes the current time rather than prevTime + interval, so a late frame
            // delays later columns instead of catching up.
            prevTime = currTime;
            List<Column> currentWave = GetCurrentWave();
            Column c = currentWave[0];
            currentWave.RemoveAt(0);
            SpawnColumn(c);
            count += 1;


            // The callback runs once per wave and turns canSpawn off; the random pair is rolled
            // only when a callback is set.
            if (count >= numColumns && canSpawn) {
                if (waveSpawnFinishedCallback != null) {
                    waveSpawnFinishedCallback();
                    canSpawn = false;

                    Debug.Log("RANDOM SPAWN CHANCE = " + Settings.RandomMonsterChance);

                    if(UnityEngine.Random.Range(0.0f, 1.0f) <= Settings.RandomMonsterChance) {
                        Debug.Log("RANDOM SPAWNed");
                        SpawnRandom();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Skips emptied waves at the front. At least one column must still be queued, or indexing an
    /// empty waveList throws.
    /// </summary>
    List<Column> GetCurrentWave()
    {
        List<Column> cCol;
        while(true) {
            cCol = waveList[0];
            if (cCol.Count <= 0)
                waveList.RemoveAt(0);
            else
                break;
        }
        return cCol;
    }

    Column DetermineColumnSpawns()
    {
        // Rolls 0–6 with equal chance: 0–2 set one row, 3–5 two rows and 6 all three. type / 3 + 1
        // counts these rows; for example, 4 / 3 + 1 = 2.
        int columnType = UnityEngine.Random.Range(0, 7);

        Column c;
        c.top = false;
        c.mid = false;
        c.btm = false;

        switch(columnType)
        {
            case 0:
                c.top = true;
                break;
            case 1:
                c.mid = true;
                break;
            case 2:
                c.btm = true;
                break;
            case 3:
                c.top = true;
                c.mid = true;
                break;
            case 4:
                c.top = true;
                c.btm = true;
                break;
            case 5:
                c.mid = true;
                c.btm = true;
                break;
            case 6:
                c.top = true;
                c.mid = true;
                c.btm = true;
                break;
            case 7:
                break;
        }

        if (columnType == 7)
            c.numSpawns = 0;
        else
            c.numSpawns = (columnType / 3) + 1;

        return c;

    }

    private void SpawnColumn(Column c)
    {
        if(c.top) {
            SpawnTop();
        }

        if(c.mid) {
            SpawnMid();
        }

        if(c.btm) {
            SpawnBtm();
        }
    }

    private void SpawnTop()
    {
        int[] spawnPointIndices = { 0, 5 };
        SpawnPair(spawnPointIndices);
    }

    private void SpawnMid()
    {
        int[] spawnPointIndices = { 1, 4 };
        SpawnPair(spawnPointIndices);
    }

    private void SpawnBtm()
    {
        int[] spawnPointIndices = { 2, 3 };
        SpawnPair(spawnPointIndices);
    }

    /// <summary>
    /// The first point's enemy is used as the Netherspawn and the second's as the Earthspawn. Each
    /// is linked to the other through SetClone, and the nether one's random-monster particle is
    /// hidden. Contains keeps an enemy already in spawns from being listed twice.
    /// </summary>
    private void SpawnPair(int[] indices)
    {
        if(indices.Length != 2) {
            Debug.LogWarning("Array is not length 2");
            return;
        }

        Enemy netherEnemy = spawnPoints[indices[0]].Spawn(timeAcross, waveNum);
        Enemy earthEnemy = spawnPoints[indices[1]].Spawn(timeAcross, waveNum);

        Earthspawn e = earthEnemy.GetComponent<Earthspawn>();
        Netherspawn n = netherEnemy.GetComponent<Netherspawn>();

        e.SetClone(n);
        n.SetClone(e);
        n.randomParticle.SetActive(false);

        if (!spawns.Contains(netherEnemy))
            spawns.Add(netherEnemy);
        if (!spawns.Contains(earthEnemy))
            spawns.Add(earthEnemy);
    }

    /// <summary>
    /// Draws a random type and tier at point 0 and copies them onto the earth twin from point 3.
    /// The nether enemy is then placed at a random height between points 0 and 2 and the earth one
    /// at its mirror, e.g. 3.1 and -3.1.
    /// </summary>
    public void SpawnRandom()
    {
        Singleton<SoundGuy>.Instance.Play(GameManager.Instance.randomMonsterSound, 2);

        Enemy netherEnemy = spawnPoints[0].Spawn(timeAcross, waveNum , true);
        Enemy earthEnemy = spawnPoints[3].Spawn(timeAcross, waveNum, false);

        earthEnemy.tier = netherEnemy.tier;
        earthEnemy.enemyType = netherEnemy.enemyType;

        netherEnemy.isRandomEnemy = true;
        earthEnemy.isRandomEnemy = true;

        netherEnemy.transform.position = new Vector3(spawnPoints[0].transform.position.x, UnityEngine.Random.Range(spawnPoints[0].transform.position.y, spawnPoints[2].transform.position.y), spawnPoints[0].transform.position.z);
        earthEnemy.transform.position = new Vector3(netherEnemy.transform.position.x, -netherEnemy.transform.position.y, netherEnemy.transform.position.z);

        Earthspawn e = earthEnemy.GetComponent<Earthspawn>();
        Netherspawn n = netherEnemy.GetComponent<Netherspawn>();

        e.SetClone(n);
        n.SetClone(e);
        n.randomParticle.SetActive(true);

        if (!spawns.Contains(netherEnemy))
            spawns.Add(netherEnemy);
        if (!spawns.Contains(earthEnemy))
            spawns.Add(earthEnemy);
    }
}
