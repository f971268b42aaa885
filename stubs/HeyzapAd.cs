// Stand-in for the ad SDK wrapper (Heyzap): no ads are shown; calls are logged and a rewarded
// video counts as watched at once.
using System;
using UnityEngine;

namespace Vallatra.Ad
{
    public class HeyzapAd : MonoBehaviour
    {
        public void ShowInterstitial()
        {
            Debug.Log("HeyzapAd: interstitial shown");
        }

        /// <summary>Plays a rewarded video and calls finished(true): the video was watched.</summary>
        public void ShowRewardedVideo(Action<bool> finished)
        {
            Debug.Log("HeyzapAd: rewarded video watched");
            finished(true);
        }
    }
}
