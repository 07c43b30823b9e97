/*
 * Button target that opens the rewarded video dialog through UnityAdsControl, only when that
 * singleton exists and reports a rewarded video ready; otherwise the click does nothing.
 */
using UnityEngine;

public class MButtonProxy : MonoBehaviour {

    // Use this for initialization
    void Start() {

    }

    public void PShowRewardedVideo()
    {
        if (UnityAdsControl.Instance != null &&
                    UnityAdsControl.Instance.IsRewardedVideoReady())
        {
            UnityAdsControl.Instance.ShowVideoAdDialog();
        }
    }

}
