public interface IOfferDisplayer
{
    void DisplayOffer(IOfferManager offerManagerPrefab);
    void HideOffer();
}
