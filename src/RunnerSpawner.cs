/*
 * Once StartGame is called, spawns an obstacle from the Lean pool at this transform's position and
 * rotation, then reschedules itself after a random delay of 1.5 to 2.5 seconds each time.
 */
using UnityEngine;
using Lean.Pool;

public class RunnerSpawner : MonoBehaviour {

    public GameObject obstaclePrefab;

	// Use this for initialization
	void Start () {
		
	}

    public void StartGame()
    {
        Invoke("SpawnObstacles", 0f);
    }

    void SpawnObstacles()
    {
        LeanPool.Spawn(obstaclePrefab, this.transform.position, this.transform.rotation);
        Invoke("SpawnObstacles", Random.Range(1.5f, 2.5f));
    }
}
