/*
 * The places a banner may be shown; the selector screen is the only one.
 */
namespace Ads
{
    public enum BannerPlacement
    {
        SelectorScreen
    }
}
