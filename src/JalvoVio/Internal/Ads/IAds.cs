namespace JalvoVio.Internal.Ads
{
    public interface IAds
    {
        void InitSdk(string intersistialId, string bannerId);
        bool IsFullScreenAdLoaded();
        bool IsBannerLoaded();
        void ShowFullscreenAd();
        void ShowBannerAd();
        void HideBannerAd();
        void RequestInterstitial();
        void RequestBanner();
    }
}
