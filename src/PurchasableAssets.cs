using Soomla.Store;

/// <summary>
/// The store's assets: the remove-ads good, item id "remove_ads".
/// </summary>
public class PurchasableAssets
{
    public static LifetimeVG NO_ADS = new LifetimeVG("Remove Ads", "Removes all ads", "remove_ads");
}
