/*
 * Runs an AdMob interstitial and hides the black and loading screens of the Loading_Manager on the
 * same GameObject when ads open or close. Awake stores the instance and that manager in static
 * fields, and Start requests the first ad. Once an ad closes, the reference is cleared and a new
 * interstitial is requested, so a loaded ad is ready for the next call. ShowInterstitial picks at
 * random between this interstitial and the Unity Ads skippable video, and falls back to whichever
 * one is ready.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class Ad : MonoBehaviour
{

    private string amazonMobileAdKey = "YOUR_AMAZON_APP_KEY";

    private static Ad _instance;

    /// <summary>
    /// Returns the Awake-set instance, or searches the scene when none is stored; this is null when
    /// no Ad exists.
    /// </summary>
    public static Ad I{get{if(_instance == null)_instance = FindObjectOfType<Ad>();return _instance;}}

    private string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
	
	public static InterstitialAd interstitial;

	public static Loading_Manager LM;

	private void Interstitial_OnAdLoaded(object sender, System.EventArgs e)
	{
    
	}
	
	private void Interstitial_OnAdClosed(object sender, System.EventArgs e)
	{
		LM.Black_Screen.SetActive(false);
        LM.Loading_Screen.SetActive(false);
        // Must be cleared first, because RequestInterstitial only builds a new ad while the field
        // is null.
        interstitial = null;
		RequestInterstitial();
	}

	private void Interstitial_OnAdOpening(object sender, System.EventArgs e)
	{
		LM.Black_Screen.SetActive(false);
        LM.Loading_Screen.SetActive(false);
	}

	/// <summary>
	/// Detaches the three handlers from the current interstitial so its events stop calling into
	/// this component.
	/// </summary>
	private void OnDisable(){
		if (interstitial != null)
		{
			interstitial.OnAdOpening -= Interstitial_OnAdOpening;
			interstitial.OnAdClosed -= Interstitial_OnAdClosed;
			interstitial.OnAdLoaded -= Interstitial_OnAdLoaded;        
		}		
	}



    // Use this for initialization
	void Awake () {
        _instance=this;
        LM = GetComponent<Loading_Manager>();
	}

    void Start()
    {
        RequestInterstitial();
    }

    public bool IsAdReady()
    {
        if(interstitial != null){
            return interstitial.IsLoaded();
        }else{
            return false;
        }
    }

    private AdRequest createAdRequest(){
        return new AdRequest.Builder()
                .Build();
    }

	public void RequestInterstitial()
	{
		// While an interstitial object exists, further calls do nothing, even if its load has not
		// finished.
		if (interstitial == null)
		{
			// Create an interstitial.
			interstitial = new InterstitialAd(adUnitId);
			
			interstitial.OnAdOpening += Interstitial_OnAdOpening;
			interstitial.OnAdClosed += Interstitial_OnAdClosed;
			interstitial.OnAdLoaded += Interstitial_OnAdLoaded;
			
			// Load an interstitial ad.
			interstitial.LoadAd(createAdRequest());
		}
	}

    public void HideBlackScreen()
    {
        LM.Black_Screen.SetActive(false);
    }
    
	public void ShowInterstitial()
	{
        // Gives the interstitial first choice about half the time.
        bool preferInterstitial = Random.value > 0.5f;

        // If preferInterstitial is false and the video is ready, this test fails and the video
        // branch runs. If preferInterstitial is true but the interstitial is not loaded, the video
        // plays if it is ready.
        if ((preferInterstitial || !UnityAdsControl.Instance.IsSkippableVideoReady()) && interstitial != null && interstitial.IsLoaded())
        {
            // Show the interstitial ad.
            interstitial.Show();
        }
        else if (UnityAdsControl.Instance.IsSkippableVideoReady())
        {
            UnityAdsControl.Instance.ShowSkippableVideoAd();
            LM.Black_Screen.SetActive(false);
            LM.Loading_Screen.SetActive(false);
        }
        else
        {
            // Neither ad is ready, so the screens are hidden and a fresh interstitial is requested
            // for a later call.
            LM.Black_Screen.SetActive(false);
            LM.Loading_Screen.SetActive(false);
            interstitial = null;
            RequestInterstitial();
            HideBlackScreen();
        }
	}
}
