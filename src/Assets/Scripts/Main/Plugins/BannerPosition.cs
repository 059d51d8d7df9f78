// Where a banner ad is placed on the screen.
public enum BannerPosition
{
    bottom_center
}
