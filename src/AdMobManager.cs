/*
 * Wraps the admob plugin for banner and interstitial ads, and the Soomla store purchase that turns
 * ads off. Start registers the instance, keeps it across scenes, hooks store purchase events and
 * reads the saved remove-ads flag. StoryAds or MiniGameAds sets up the plugin before ads are
 * shown. Each one initialises the plugin with its own banner and interstitial unit pair and
 * attaches a close handler. The story handler raises InterstitalWatched and the mini-game handler
 * raises EventInterstitalWatched. Both a purchase and a successful restore go through
 * RemoveAdsPurchased, which sets removeAds and saves it.
 */
using System;
using UnityEngine;
using Soomla.Store;
using UnityEngine.UI;

public class AdMobManager : MonoBehaviour
{
    /// <summary>
    /// Instance is assigned in Start rather than Awake, so other scripts that read it earlier than
    /// this Start get null.
    /// </summary>
    public static AdMobManager Instance { get; set; }
    public event Action InterstitalWatched;
    public event Action EventInterstitalWatched;
    public bool restoreStatus;
    public bool removeAds;
    public int interstitalCountDown = 5;
    public int countDownLimit = 5;

    void Awake()
    {

    }
    void Start()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        StoreEvents.OnItemPurchased += ItemPurchased;

        if (PlayerPrefsBool.GetBool("RemoveAds"))
        {
            removeAds = true;
        }
    }

    public void StoryAds()
    {
        admob.Admob.Instance().initAdmob("ca-app-pub-XXXXXXXXXXXXXXXX/STORY_BANNER_UNIT_ID", "ca-app-pub-XXXXXXXXXXXXXXXX/STORY_INTERSTITIAL_UNIT_ID");

        admob.Admob.Instance().loadInterstitial();

        RequestAds();

        // Each call adds the handler once more, and StoryAdUnsubscribe removes one subscription,
        // so the two calls are meant to be paired.
        admob.Admob.Instance().interstitialEventHandler += onInterstitialEvent;

    }

    public void MiniGameAds()
    {
        admob.Admob.Instance().initAdmob("ca-app-pub-XXXXXXXXXXXXXXXX/MINIGAME_BANNER_UNIT_ID",  "ca-app-pub-XXXXXXXXXXXXXXXX/MINIGAME_INTERSTITIAL_UNIT_ID");

        admob.Admob.Instance().loadInterstitial();

        admob.Admob.Instance().interstitialEventHandler += miniGameInterstitialEvent;
    }
	
	//added banner ads
	public void ShowBannerAd() {
		admob.Admob.Instance ().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 5, "defaultBanner");
	}
	
	public void HideBannerAd() {
		admob.Admob.Instance ().removeBanner ("defaultBanner");
	}

    public void ShowInterstitialAd()
    {
        // When no interstitial has loaded yet, the OfflineAdManager on a child object shows its
        // own timed ad instead.
        if (!admob.Admob.Instance().isInterstitialReady())
        {
            GetComponentInChildren<OfflineAdManager>().ShowAd();
        }
        else
        {
            admob.Admob.Instance().showInterstitial();
        }
    }

    void onInterstitialEvent(string eventName, string msg)
    {
        // Only the close event counts as a watched ad; load, open and failure events pass through
        // without effect.
        if (eventName == admob.AdmobEvent.onAdClosed)
        {
            if (InterstitalWatched != null)
                InterstitalWatched();
        }
    }
    void miniGameInterstitialEvent(string eventName, string msg)
    {
        if (eventName == admob.AdmobEvent.onAdClosed)
        {
            if (EventInterstitalWatched != null)
                EventInterstitalWatched();
        }
    }
   public void RequestAds()
    {
        admob.Admob.Instance().loadInterstitial();
    }

    void Update()
    {

        
    }

    public void StoryAdUnsubscribe()
    {
        admob.Admob.Instance().interstitialEventHandler -= onInterstitialEvent;
    }

    public void MiniGameUnsubscribe()
    {
        admob.Admob.Instance().interstitialEventHandler -= miniGameInterstitialEvent;
    }

    public void BuyRemoveAds()
    {
        StoreInventory.BuyItem(PurchasableAssets.NO_ADS.ItemId);



    }

    public bool RestoreSuccessful()
    {

        // If ads are already removed, nothing is restored and the current restoreStatus is
        // returned unchanged.
        if (removeAds == false)
        {
            SoomlaStore.RestoreTransactions();
            // The balance is read straight after the restore call, so a zero balance leaves
            // restoreStatus at its earlier value, and once it is true it stays true.
            if (StoreInventory.GetItemBalance("remove_ads") > 0)
            {
                RemoveAdsPurchased();
                restoreStatus = true;
            }
        }
        return restoreStatus;
    }

    void ItemPurchased(string itemId)
    {
        if (itemId == PurchasableAssets.NO_ADS.ItemId)
        {
            RemoveAdsPurchased();
        }
    }

    public void RemoveAdsPurchased()
    {
        removeAds = true;
        PlayerPrefsBool.SetBool("RemoveAds", true);
    }



}
