/*
 * Loads scene index 1 once interval seconds have passed after Start.
 */
using UnityEngine;

public class AutoLoad : MonoBehaviour {
    public float interval = 1f;
    
    // Use this for initialization
    void Start () {
        Invoke("LoadMain", interval);
    }
    
    private void LoadMain(){
        Application.LoadLevel(1);
    }
}
