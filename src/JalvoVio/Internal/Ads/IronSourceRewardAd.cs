using System;
using UnityEngine;

namespace JalvoVio.Internal.Ads
{
    public class IronSourceRewardAd : MonoBehaviour, IVideoAds
    {
        public bool IsReady => false;

        public void InitializeAndRequest(string id)
        {
        }

        public void ShowRewardAd(string placement, Action<bool> onFinishCallback)
        {
        }
    }
}
