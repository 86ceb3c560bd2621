using System;

namespace JalvoVio.Internal.Ads
{
    public interface IVideoAds
    {
        bool IsReady { get; }
        void InitializeAndRequest(string id);
        void ShowRewardAd(string placement, Action<bool> onFinishCallback);
    }
}
