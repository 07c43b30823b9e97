/*
 * Returns this object to the Lean pool lifeTime seconds after each time it is enabled.
 */
using UnityEngine;
using Lean.Pool;

public class AutoDestroy : MonoBehaviour {

    public float lifeTime = 1f;

    private void OnEnable()
    {
        Invoke("Despawn", lifeTime);
    }

    private void Despawn()
    {
        LeanPool.Despawn(this, 0f);
    }
}
