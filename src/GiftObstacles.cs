using UnityEngine;
using Lean.Pool;

public class GiftObstacles : MonoBehaviour {

    public GameObject powerUp;
    public float moveSpeed = 4f;
    public float destroyPos = -80f;

    /// <summary>
    /// Runs on each pool spawn. The integer Range(0, 2) gives 0 or 1, so the power-up shows half
    /// the time, a reused obstacle's included.
    /// </summary>
    private void OnEnable()
    {
        // gift spawn
        int giftRand = Random.Range(0, 2);
        if(giftRand == 0)
        {
            powerUp.SetActive(true);
        }
        else
        {
            powerUp.SetActive(false);
        }
    }

    // Use this for initialization
    void Start () {
		
	}
    
    void FixedUpdate()
    {
        if (RunnerGameManager.Instance != null && RunnerGameManager.Instance.IsLevelStarted)
        {
            Move();
            CheckMoveBounds();
        }
    }

    void Move()
    {
        transform.Translate(Vector3.forward * (moveSpeed * Time.deltaTime));
    }

    private void OnTriggerEnter(Collider other)
    {
        // Touching the player ends the run.
        if(other.gameObject.tag.ToLower().Equals("player") && RunnerGameManager.Instance)
        {
            RunnerGameManager.Instance.OnGameEnd();
        }
    }

    void CheckMoveBounds()
    {
        // Returned to the pool once it passes destroyPos.
        if(transform.position.x < destroyPos)
        {
            LeanPool.Despawn(this, 0f);
        }
    }
}
