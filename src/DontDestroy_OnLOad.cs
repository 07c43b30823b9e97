using UnityEngine;

/// <summary>
/// Keeps this object alive across scene loads from its first Start.
/// </summary>
public class DontDestroy_OnLOad : MonoBehaviour {
	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(gameObject);
	}
}
