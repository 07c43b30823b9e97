/*
 * Scrolls a scenery piece along its local forward axis during a started runner level. Once its
 * world x drops below maxPos, it jumps back to x equal to startPos so the piece loops. Nothing
 * moves while RunnerGameManager is absent or its level is not started.
 */
using UnityEngine;

public class EnvMover : MonoBehaviour {

    public float startPos = 50f;
    public float maxPos = -50f;
    public float moveSpeed = 4f;

    // Use this for initialization
    void Start () {

    }

    private void FixedUpdate()
    {
        if (RunnerGameManager.Instance != null && RunnerGameManager.Instance.IsLevelStarted)
        {
            Move();
            CheckMoveBounds();
        }
    }

    private void Move()
    {
        // Translate works in local space by default while the bounds check reads world x, so the
        // loop only happens when local forward points toward negative world x.
        transform.Translate(Vector3.forward * (moveSpeed * Time.deltaTime));
    }

    private void CheckMoveBounds()
    {
        if (transform.position.x < maxPos)
        {
            Vector3 resetCoords = transform.position;
            // Only x is reset; y and z keep their values. With the defaults, a piece passing x =
            // -50.1 reappears at x = 50.
            resetCoords.x = startPos;
            transform.position = resetCoords;
        }
    }
}
