/*
 * Lays out one collectible per spawn point, one every 0.1 s, each with a marker spawned at the
 * same spot rotated 90 degrees about X. A fresh round starts once every collectible of the current
 * round has been collected. Pickup items report each collection through AddCollectedCount.
 */
using System.Collections.Generic;
using UnityEngine;
using Lean.Pool;

public class MPatternManager : MonoBehaviour {

    [SerializeField]
    private List<Transform> spawnPositions = new List<Transform>();

    public GameObject collectiblePrefab;
    public GameObject spawnPrefab;
    private MPickupItem[] collectibles;

    private int spawnedCount = 0;
    private int collectedCount = 0;

    public static MPatternManager Instance;

    private float spawnRepeatRate = 0.1f;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void StartLevel()
    {
        initGame();
    }

    private void initGame()
    {
        spawnedCount = 0;
        collectedCount = 0;
        // A new array is made each round, sized to the number of spawn points.
        collectibles = new MPickupItem[spawnPositions.Count];
        // With 10 spawn points, ticks at 0 through 0.9 s spawn the items, and the tick at 1.0 s
        // cancels the repeat.
        InvokeRepeating("SpawnCollectible", 0f, spawnRepeatRate);
    }

    void Start () {
        
    }

    void SpawnCollectible()
    {
        if (spawnedCount < spawnPositions.Count)
        {
            Vector3 spawnPosition = spawnPositions[spawnedCount].transform.position;

            LeanPool.Spawn(spawnPrefab, spawnPosition, Quaternion.Euler(90f,0f,0f));
            GameObject collectible = LeanPool.Spawn(collectiblePrefab, spawnPosition, Quaternion.identity);
            MPickupItem collectibleScript = collectible.GetComponent<MPickupItem>();
            collectibles[spawnedCount] = collectibleScript;
            spawnedCount++;
        } else {
            CancelInvoke("SpawnCollectible");
        }
    }

    public void AddCollectedCount()
    {
        collectedCount++;
        // Compared with the number of spawn points, so the next round starts only after the last
        // item of this one is taken.
        if(collectedCount == spawnPositions.Count)
        {
            initGame();
        }
    }
}
