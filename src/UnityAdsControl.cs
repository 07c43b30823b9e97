/*
 * Wraps Unity Ads. Start initializes the SDK where it is supported and creates two ShowOptions
 * with result callbacks. The rewardedVideo zone is offered through the UIControl dialog, and a
 * finished view adds VIDEO_REWARD_VALUE stars to PlayerPrefs. The "video" placement is the
 * skippable ad used by Loading_Manager and Ad. Its callback hides Loading_Manager's black, loading
 * and button screens whatever the result.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsControl : MonoBehaviour {
    public static UnityAdsControl Instance;
	public GameObject UIControl;

    private string gameId = "YOUR_UNITY_ADS_GAME_ID";

	private string zoneId = "rewardedVideo";
    private bool enableTestMode = false;

    private ShowOptions options;
    private ShowOptions skippableOptions;

    private bool isShowingStoreRedirect;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    // Use this for initialization
    void Start () {
		initUnityAds();
	}

    public void ShowVideoAdDialog(){
        // The dialog opens only when a rewarded ad can actually be shown.
        if (Advertisement.isInitialized && Advertisement.IsReady(zoneId))
        {
            isShowingStoreRedirect = false;
            UIControl.SetActive(true);
        }
	}

	public void HideVideoAdDIalog(){
		if(UIControl.activeSelf){
			UIControl.SetActive(false);
		}
	}

	private void initUnityAds(){
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(gameId, enableTestMode);
        }
		// The options are built even when ads are unsupported, so the Show calls always get a
		// callback.
		options = new ShowOptions();
        skippableOptions = new ShowOptions();

        options.resultCallback = HandleShowResult;
        skippableOptions.resultCallback = HandleShowSkippableResult;
	}
	
	public void VideoAdPlay(){
        if (Advertisement.isInitialized && Advertisement.IsReady(zoneId))
        {
			Advertisement.Show(zoneId, options);
		}else{
			// If the ad became unavailable after the dialog opened, the dialog just closes.
			UIControl.SetActive(false);
		}
	}

	public void VideoAdDeclinePlay(){
		HideVideoAdDIalog();
	}

    public bool IsRewardedVideoReady()
    {
        return Advertisement.isInitialized && Advertisement.IsReady(zoneId);
    }

    public bool IsSkippableVideoReady()
    {
        return Advertisement.isInitialized && Advertisement.IsReady("video");
    }

    public void ShowSkippableVideoAd()
    {
        Advertisement.Show("video", skippableOptions);
    }

    private void HandleShowSkippableResult(ShowResult result)
    {
        // The result is ignored; a skipped or failed ad clears the screens just as a finished one
        // does.
        Loading_Manager.instance.Black_Screen.SetActive(false);
        Loading_Manager.instance.Loading_Screen.SetActive(false);
        Loading_Manager.instance.Button_Screen.SetActive(false);
    }

    private void HandleShowResult (ShowResult result){
		// Closes the dialog for any result. Only Finished grants the reward.
		UIControl.SetActive(false);
		
		switch (result)
		{
			case ShowResult.Finished:
				// The reward adds to the saved total. For example, 100 saved stars become 100 plus
				// VIDEO_REWARD_VALUE, and the label is refreshed when MMainManager exists.
				int totalStars = PlayerPrefs.GetInt(KittyConstants.POINTS_SAVE, 0);
                totalStars += KittyConstants.VIDEO_REWARD_VALUE;
                PlayerPrefs.SetInt(KittyConstants.POINTS_SAVE, totalStars);
                 if(MMainManager.Instance){
                        MMainManager.Instance.SetTotalStars(totalStars);
                    }
                    if(MFurnitureManager.Instance){
                        MFurnitureManager.Instance.activatePurchasedProps();
                    }
			break;
			case ShowResult.Skipped:
    			Debug.LogWarning("Video was skipped.");
			break;
			case ShowResult.Failed:
	    		Debug.LogError("Video failed to show.");
			break;
		}
    }
}
