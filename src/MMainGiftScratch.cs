/*
 * Tap-to-scratch gift. Each left click whose camera ray first hits a collider tagged ScratchCon
 * spends one of six hit points, plays the tap animation and spawns a scratch effect. When
 * CatCommands exists, it also plays the cat's scratch animation and sound. A tap after the points
 * run out spawns HUD text under the HudRootCon root, then asks MMainManager to despawn this gift,
 * award stars and spawn a new one. Hit points go back to 6 each time the object is enabled.
 */
using UnityEngine;
using Lean.Pool;

public class MMainGiftScratch : MonoBehaviour {

    public GameObject scratchFXPrefab;
    public GameObject hudTextPrefab;
    public Animator mAnimator;
    public AudioSource mAudioSource;
    public AudioClip scratchClip;

    private int hitPoints = 6;

    private void OnEnable()
    {
        hitPoints = 6;
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetMouseButtonDown(0)) // if left button pressed...
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Only the nearest collider along the ray is checked, so a click blocked by another
            // object in front is not counted.
            if (Physics.Raycast(ray, out RaycastHit hit))
            {
                if (hit.collider.tag.Equals("ScratchCon"))
                {
                    if(hitPoints > 0)
                    {
                        // Taps 1 to 6 scratch; the 7th tap opens the gift.
                        hitPoints--;
                        mAnimator.SetTrigger("isTapped");

                        if(CatCommands.Instance)
                        {
                            CatCommands.Instance.mAnimation.SetTrigger("isScratching");
                            mAudioSource.PlayOneShot(scratchClip);
                        }

                        LeanPool.Spawn(scratchFXPrefab, hit.collider.transform.position, Quaternion.identity);
                    } else
                    {
                        GameObject hudText = LeanPool.Spawn(hudTextPrefab, Vector3.zero, Quaternion.identity);
                        RectTransform hudRect = hudText.GetComponent<RectTransform>();
                        // Assigning transform.parent keeps the world transform, so scale and
                        // anchored position are reset right after to place the text at the root's
                        // anchor.
                        hudText.transform.parent = HudRootCon.go.transform;
                        hudText.transform.localScale = new Vector3(1f, 1f, 1f);
                        hudRect.anchoredPosition3D = Vector3.zero;

                        MMainManager.Instance.DespawnGift();
                        if(MMainManager.Instance)
                        {
                            MMainManager.Instance.IncrementStarsFromGiftScratch();
                            MMainManager.Instance.SpawnGift();
                        }
                    }
                }
            }
        }
    }
}
