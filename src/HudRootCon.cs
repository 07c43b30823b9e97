/*
 * Stores its GameObject in a static field on Awake, where MMainGiftScratch parents spawned HUD
 * text.
 */
using UnityEngine;

public class HudRootCon : MonoBehaviour {

    public static GameObject go;

    private void Awake()
    {
        go = this.gameObject;
    }

    private void Start()
    {

    }
}
