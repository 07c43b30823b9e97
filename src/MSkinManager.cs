/*
 * Runs the skin store. mTextures holds the skins, and Prev and Next browse them with wrap-around.
 * Each step applies the texture straight to the shared material and labels the button ACTIVE,
 * ACTIVATE or UNLOCK 500. Skin 0 counts as unlocked; any other skin counts as unlocked when
 * PlayerPrefs stores 1 under CAT_UNLOCK_KEY plus its index. OnActivateOrUnlock activates an
 * unlocked skin or spends 500 stars to unlock and activate one. HideStore drops any preview and
 * shows the active skin again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MSkinManager : MonoBehaviour {
    public static MSkinManager Instance;

    public GameObject uiMain;
    public GameObject uiStore;
    public GameObject uiStoreItem;

    public Material mMaterial;
    public Texture[] mTextures;
    public Text unlockButtonLabel;

    private int currentSelectedSkinIndex;
    private int activeSkinIndex;
    private int totalStars;

	private void Awake(){
		if(Instance == null){
			Instance = this;
		}
	}
	// Use this for initialization
    private void OnEnable(){
        totalStars = PlayerPrefs.GetInt(KittyConstants.POINTS_SAVE, 0);
    }

	void Start () {
		// Browsing starts at the saved active skin, default 0.
		currentSelectedSkinIndex = activeSkinIndex = PlayerPrefs.GetInt(KittyConstants.ACTIVE_SKIN, 0);
        UpdateCatSkinByIndex();
	}

    public void BtnPrevPressed(){
        if(currentSelectedSkinIndex > 0){
            currentSelectedSkinIndex--;
        }else{
            // Wraps from the first skin to the last.
            currentSelectedSkinIndex = mTextures.Length - 1;
        }
        UpdateCatSkinByIndex();
    }

    public void BtnNextPressed(){
        if(currentSelectedSkinIndex < mTextures.Length - 1){
            currentSelectedSkinIndex++;
        }else{
            // Wraps from the last skin back to 0.
            currentSelectedSkinIndex = 0;
        }
        UpdateCatSkinByIndex();
    }

    private void UpdateCatSkinByIndex(){
        // The key is the constant with the index appended; for index 3, it is CAT_UNLOCK_KEY
        // followed by "3".
        int state = PlayerPrefs.GetInt(KittyConstants.CAT_UNLOCK_KEY + currentSelectedSkinIndex, 0);
        int activeSkin = PlayerPrefs.GetInt(KittyConstants.ACTIVE_SKIN, 0);

        if(currentSelectedSkinIndex == 0){
            if(unlockButtonLabel){
                unlockButtonLabel.text = (activeSkin == currentSelectedSkinIndex) ? "ACTIVE" : "ACTIVATE";
            }
		}else{
            if(unlockButtonLabel){
                unlockButtonLabel.text = (state == 1) ? (activeSkin == currentSelectedSkinIndex ? "ACTIVE" : "ACTIVATE") : "UNLOCK\n500";
            }
		}

        // Changing the shared material shows the preview at once, even before the skin is
        // activated.
        mMaterial.mainTexture = mTextures[currentSelectedSkinIndex];
    }

    public void OnActivateOrUnlock(){
        int state = PlayerPrefs.GetInt(KittyConstants.CAT_UNLOCK_KEY + currentSelectedSkinIndex, 0);
        int activeSkin = PlayerPrefs.GetInt(KittyConstants.ACTIVE_SKIN, 0);
        totalStars = PlayerPrefs.GetInt(KittyConstants.POINTS_SAVE, 0);

        if(currentSelectedSkinIndex == 0){
            unlockButtonLabel.text = "ACTIVE";
            activeSkinIndex = currentSelectedSkinIndex;
			PlayerPrefs.SetInt(KittyConstants.ACTIVE_SKIN, activeSkinIndex);
		}else{
            if(state == 1){
                // An already unlocked skin is activated whichever skin was active before.
                unlockButtonLabel.text = "ACTIVE";
                activeSkinIndex = currentSelectedSkinIndex;
				PlayerPrefs.SetInt(KittyConstants.ACTIVE_SKIN, activeSkinIndex);
            }else if(totalStars >= 500){
                unlockButtonLabel.text = "ACTIVE";
                // Saves the unlock flag and the active index before the stars are deducted.
                OnUnlockComplete();
                totalStars -= 500;
                // The new total is saved and then pushed to MMainManager's labels when that
                // manager exists.
                PlayerPrefs.SetInt(KittyConstants.POINTS_SAVE, totalStars);
                if(MMainManager.Instance){
                    MMainManager.Instance.SetTotalStars(totalStars);
                }
			}
        }
    }

    public void ShowStore(){
        uiMain.SetActive(false);
        uiStore.SetActive(true);
        uiStoreItem.SetActive(true);
    }

    public void HideStore(){
        uiMain.SetActive(true);
        uiStore.SetActive(false);
        uiStoreItem.SetActive(false);

        // A skin that was browsed but not activated is discarded, and the material goes back to
        // the active texture.
        currentSelectedSkinIndex = activeSkinIndex;
        UpdateCatSkinByIndex();
    }

    public void OnUnlockComplete(){
        Debug.Log("Complete " + activeSkinIndex + " vs " + currentSelectedSkinIndex);
        activeSkinIndex = currentSelectedSkinIndex;
        // Marks the current index as unlocked and active in PlayerPrefs.
        PlayerPrefs.SetInt(KittyConstants.CAT_UNLOCK_KEY + activeSkinIndex, 1);
        PlayerPrefs.SetInt(KittyConstants.ACTIVE_SKIN, activeSkinIndex);
    }
}
