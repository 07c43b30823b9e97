/*
 * When a collider tagged player in any letter case enters it, this collectible spawns a pickup
 * effect and adds one point to the M1 round. It then tells MPatternManager one more item is
 * collected and returns itself to the Lean pool.
 */
using UnityEngine;
using Lean.Pool;

public class MPickupItem : MonoBehaviour
{
    public GameObject pickupPrefab;

    // Use this for initialization
    void Start () {
		
	}

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag.ToLower().Equals("player"))
        {
            LeanPool.Spawn(pickupPrefab, this.transform.position, Quaternion.identity);
            
            if(M1GameManager.Instance)
            {
                M1GameManager.Instance.AddPlayerScore(1);
            }

            if(MPatternManager.Instance)
            {
                MPatternManager.Instance.AddCollectedCount();
            }
            
            LeanPool.Despawn(this, 0f);
        }
    }
}
