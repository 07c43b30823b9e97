/*
 * Runner bonus pickup: a collider tagged player in any letter case earns 1 or 2 points at random,
 * spawns a pickup effect, and deactivates this object rather than returning it to a pool.
 */
using UnityEngine;
using Lean.Pool;

public class MStartPoints : MonoBehaviour {

    public GameObject pickupPrefab;

    // Use this for initialization
    void Start () {
		
	}

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag.ToLower().Equals("player"))
        {
            if(RunnerGameManager.Instance)
            {
                RunnerGameManager.Instance.IncrementPoints(Random.Range(0,2) + 1);
            }
            
            LeanPool.Spawn(pickupPrefab, this.transform.position, Quaternion.identity);
            this.gameObject.SetActive(false);
        }
    }
}
