/*
 * Controls level loading and the ad screens around it. Load_Level shows the loading screen and,
 * after Delay, Load_Now starts an async load. Once the load is done, Button_Screen appears.
 * Show_Ad_Now and ShowAdInstant choose between the Unity Ads skippable video and the Ad
 * interstitial and show Black_Screen while an ad plays. The ad callbacks in Ad and UnityAdsControl
 * hide these screens again through this manager's fields.
 */
using UnityEngine;

public class Loading_Manager : MonoBehaviour{
    /// <summary>
    /// Instance
    /// </summary>
    private static Loading_Manager _instance;

    public AsyncOperation async;

    public GameObject Loading_Screen,Black_Screen,Button_Screen,Button_ScreenMain;
    public bool isGameScene;

    public int LvlToLoad;
    private int TotalPlays;
    private int AdLevels = 2;
    
    /// <summary>
    /// Getting Instance.
    /// </summary>
    public static Loading_Manager instance
    {
        get
        {
            // Falls back to a scene search when nothing is stored; this can return null.
            if (_instance == null) _instance = FindObjectOfType<Loading_Manager>();
            return _instance;
        }
    }    

    public bool inProcess
    {
        get
        {
            // True while a load is under way or the post-load button screen is up. It throws if
            // either screen reference is unassigned.
            return Loading_Screen.activeSelf || Button_Screen.activeSelf;
        }
    }
   
    void Start()
    {
        Loading_Screen.SetActive(false);
    }

    void Update()
    {
        if (Loading_Screen.activeSelf)
        {
            // Invoke counts scaled time, so Load_Level's delayed Load_Now could never fire while
            // timeScale is 0. Forcing 1 here lets a load started from a paused game go ahead.
            Time.timeScale = 1;
        }        
    }

    public void Load_Level(int LevelNumber, float Delay, string s = "Start New Level", bool ShowBlack = false)
    {
        isGameScene = ShowBlack;
        Loading_Screen.SetActive(true);
        LvlToLoad = LevelNumber;
        // Load_Now uses the LvlToLoad stored here, so a second Load_Level call within Delay
        // replaces the target level.
        Invoke("Load_Now", Delay);
    }
    void Load_Now()
    {
        StartCoroutine(Load_Level_Dynamically(LvlToLoad));
    }

    System.Collections.IEnumerator Load_Level_Dynamically(int LevelToLoad)
    {
        async = Application.LoadLevelAsync(LevelToLoad);
        // Yields once per frame until Unity reports the async load complete.
        while (!async.isDone)
        {            
            yield return null;
        }
        Button_Screen.SetActive(true);
    }

    void OnLevelWasLoaded()
    {
        // Counts each level load for this component's lifetime.
        TotalPlays++;
    }
    public void Show_Ad_Now()
    {
        // Values below 0.5 try the skippable video first and then the interstitial. Otherwise the
        // order is reversed. If neither ad is ready, the loading and button screens are simply
        // hidden.
        float randomNumSkippable = Random.value;

        if (randomNumSkippable < 0.5f)
        {
            if (UnityAdsControl.Instance != null && UnityAdsControl.Instance.IsSkippableVideoReady())
            {
                this.Black_Screen.SetActive(true);
                this.Button_ScreenMain.SetActive(false);
                UnityAdsControl.Instance.ShowSkippableVideoAd();
            }
            else if (Ad.I != null && Ad.I.IsAdReady())
            {
                this.Black_Screen.SetActive(true);
                this.Button_Screen.SetActive(false);
                Ad.I.ShowInterstitial();
            }
            else
            {
                this.Loading_Screen.SetActive(false);
                this.Button_ScreenMain.SetActive(false);
            }
        }
        else
        {
            if (Ad.I != null && Ad.I.IsAdReady())
            {
                this.Black_Screen.SetActive(true);
                this.Button_Screen.SetActive(false);
                Ad.I.ShowInterstitial();
            }
            else if (UnityAdsControl.Instance != null && UnityAdsControl.Instance.IsSkippableVideoReady())
            {
                this.Black_Screen.SetActive(true);
                this.Button_ScreenMain.SetActive(false);
                UnityAdsControl.Instance.ShowSkippableVideoAd();
            }
            else
            {
                this.Loading_Screen.SetActive(false);
                this.Button_ScreenMain.SetActive(false);
            }
        }
    }

    public void ShowAdInstant(){
        // Tries only the skippable video, and does not check Instance for null.
        if (UnityAdsControl.Instance.IsSkippableVideoReady())
        {
            this.Black_Screen.SetActive(true);
            this.Button_ScreenMain.SetActive(false);
            UnityAdsControl.Instance.ShowSkippableVideoAd();
        }else{
            this.Loading_Screen.SetActive(false);
            this.Button_ScreenMain.SetActive(false);
        }
    }
}
