/*
 * Each poop listens for left clicks itself and raycasts from the main camera. When the hit
 * collider is tagged PoopCon and is this object, it spawns the pickup effect, has MPoopManager
 * play the sound and lower its count, and then returns itself to the pool.
 */
using UnityEngine;
using Lean.Pool;

public class MPoop : MonoBehaviour {
	public GameObject poopPickUpFX;
	private int hitPoints = 1;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			RaycastHit raycastHit;
			Ray raycast = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(raycast, out raycastHit)){
				if(raycastHit.collider.tag.Equals("PoopCon")){
					// Every poop runs this same raycast, so comparing with its own GameObject lets
					// only the clicked one react.
					if(raycastHit.collider.gameObject.Equals(this.gameObject)){
						LeanPool.Spawn(poopPickUpFX, this.transform.position, Quaternion.identity);
						if(MPoopManager.Instance){
							MPoopManager.Instance.PlayPoopPickupSFX();
						}

						if(MPoopManager.Instance){
							MPoopManager.Instance.DecrementPoopCount();
						}
						LeanPool.Despawn(this, 0f);
					}
				}
			}
		}
	}
}
