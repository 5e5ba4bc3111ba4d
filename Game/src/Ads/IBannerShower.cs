namespace Ads
{
    /// <summary>
    /// A screen that may have a banner while it is the top one.
    /// </summary>
    public interface IBannerShower
    {
        bool ShouldShowBanner();

        BannerPlacement GetPlacement();
    }
}
