/*
 * Button handlers for moving between scenes. Scenes 1 and 2 load directly with an optional loading
 * overlay. Mini-games 1 and 2 (scenes 3 and 4) first charge the pet's energy and hunger, then load
 * through Loading_Manager after 0.5 s. RestartLevel reloads the current scene the same way.
 */
using UnityEngine;

namespace SELRIRIO
{
	public class NavigationManager : MonoBehaviour {
		public GameObject uiLoading;

		// Use this for initialization
		void Start () {
			
		}
		
		public void NavToLaunch(){
			if(uiLoading){
				uiLoading.SetActive(true);
			}
			Application.LoadLevel(1);
		}

		public void PlayMiniGame1(){
            MMainManager.Instance.DeductEnergyAndPlay();
			Loading_Manager.instance.Load_Level(3, 0.5f, string.Empty, true);
		}

		public void PlayMiniGame2(){
            MMainManager.Instance.DeductEnergyAndPlay();
            Loading_Manager.instance.Load_Level(4, 0.5f, string.Empty, true);
		}

		public void BackToLobby(){
			if(uiLoading){
				uiLoading.SetActive(true);
			}
			Application.LoadLevel(2);
		}

		public void RestartLevel(){
			Loading_Manager.instance.Load_Level(Application.loadedLevel, 0.5f, string.Empty, true);
		}
	}
}
