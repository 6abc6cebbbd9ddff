/*
 * Sells coin packs, a coin doubler and ad-rewarded free coins, and registers itself on the shared
 * SingletonManager. On iOS or Android each Buy method only starts a store purchase or rewarded ad,
 * and the matching Purchase or Grant method has to be called later. On other platforms the Buy
 * method calls it at once. The coin-granting methods add to CoinsEarned, save, play a sound and
 * send SetCoins to the GUI scene object so the balance display refreshes. SetPrices fills the pack
 * labels with store prices, a placeholder or the serialized euro prices, depending on platform and
 * store state.
 */
using UnityEngine;

/// <summary>
/// Serializable, so each pack's price, count and labels can be set in the Inspector.
/// </summary>
[System.Serializable]
public class ItemPurchase
{
    /// <summary>
    /// Shown with a euro sign only off iOS and Android; on device the store supplies the price
    /// text.
    /// </summary>
    public float price;
    public int numItems;

    public UILabel priceLabel;
    public UILabel numItemsLabel;
}

public class CoinPurchasesManager : MonoBehaviour {
    /// <summary>
    /// Order must match the product IDs in SetPrices and the indices 0 to 2 used by the pack
    /// Purchase methods.
    /// </summary>
    public ItemPurchase[] coins;
    public ItemPurchase X2;
    public int freeCoins;
    public int socialCoins = 200;
    public AudioClip purchaseSound;
    public GameObject GUISceneController;

    /// <summary>
    /// Registers in both Awake and Start; the Start call repeats the same assignment.
    /// </summary>
    void Awake()
    {
        Debug.Log("CoinPurchasesManager Awake()");
        SingletonManager.Instance.coinsPurchasesManager = this;
    }

	// Use this for initialization
	void Start () {
        Debug.Log("CoinPurchasesManager Start()");
        SingletonManager.Instance.coinsPurchasesManager = this;
        SetPrices();
    }

	public void SetPrices ()
    {
        if (AppEventHandler.isiOSorAndroid)
        {
            
            // With the store loaded and connected, each label shows the localized price of the
            // product at the same index.
            if (LabCave.Bridge.IsStoreLoaded && LabCave.Bridge.IsConnected)
            {
                string[] itemKeys = { "com.om.downhill.super.bike.racing.stackofcoins",
							          "com.om.downhill.super.bike.racing.pileofcoins",
							          "com.om.downhill.super.bike.racing.vaultofcoins" };


                for (int i=0;i<coins.Length;i++)
                {
                    coins[i].priceLabel.text = LabCave.Bridge.getProductLocalizedPrice(itemKeys[i]);
                    coins[i].numItemsLabel.text = coins[i].numItems.ToString();
                }
            }
            else
            {
                for (int i = 0; i < coins.Length; i++)
                {
					coins[i].priceLabel.text = "BUY";
                    coins[i].numItemsLabel.text = coins[i].numItems.ToString();
                }
                // Labels stay at BUY after the load request until SetPrices runs again.
                LabCave.Bridge.loadStore();
            }

        }else{

            for (int i = 0; i < coins.Length; i++)
            {
                // Formats the serialized price with the current culture, so 0.99 becomes "0.99€".
                coins[i].priceLabel.text = coins[i].price.ToString() + "€";
                coins[i].numItemsLabel.text = coins[i].numItems.ToString();
            }
           
        }
    }

    /// <summary>
    /// On device this only starts the doubler purchase; PurchaseX2Coins does the granting when it
    /// is called later.
    /// </summary>
    public void BuyX2Coins()
    {
        if (AppEventHandler.isiOSorAndroid)
        {
            SingletonManager.Instance.PlayerBuying = true;
            LabCave.Bridge.buyProduct("com.om.downhill.super.bike.racing.doublecoins");
        }
        else
        {
            PurchaseX2Coins();
        }

    }

    public void PurchaseX2Coins()
    {
        // Raises the multiplier only from 1 to 2, so buying again leaves it at 2; any other
        // starting value is left as it is.
        if (SingletonManager.Instance.X2Multiplier == 1)
        {
            SingletonManager.Instance.X2Multiplier++;
        }

        SingletonManager.Instance.SaveData();
        PlayPurchaseSound();

        // The upgrade screen may not be registered. When it is, its doubler button is disabled,
        // greyed and labelled DONE!.
        if (SingletonManager.Instance.upgradeManager)
        {
            SingletonManager.Instance.upgradeManager.x2_Button.enabled = false;
            SingletonManager.Instance.upgradeManager.x2_Button.defaultColor = Color.grey;
            SingletonManager.Instance.upgradeManager.x2_Price.text = "DONE!";
        }
    }

    /// <summary>
    /// Resets to 1 and saves, but leaves the upgrade screen's button as it is.
    /// </summary>
    public void RefundX2Coins()
    {
        SingletonManager.Instance.X2Multiplier = 1;
        SingletonManager.Instance.SaveData();
    }

    public void PurchaseFreeCoins()
    {
        if (AppEventHandler.isiOSorAndroid)
        {
            // Shows a rewarded ad with placement "free-coins"; coins are added only when
            // GrantFreeCoins is called afterwards.
            LabCave.Bridge.showHZIncentivizedAd("free-coins");
        }
        else{

           GrantFreeCoins();
        }
    }

    public void GrantFreeCoins()
    {
        SingletonManager.Instance.CoinsEarned += freeCoins;
        SingletonManager.Instance.SaveData();

        PlayPurchaseSound();

        // Refresh coins
        GUISceneController.SendMessage("SetCoins");
    }


    /// <summary>
    /// Same flow as GrantFreeCoins, but adds socialCoins, which is 200 by default.
    /// </summary>
    public void GrantSocialCoins()
    {
        Debug.Log(":::::" + Time.time+":"+ SingletonManager.Instance + " GUISC: " + GUISceneController);
        SingletonManager.Instance.CoinsEarned += socialCoins;
        SingletonManager.Instance.SaveData();

        PlayPurchaseSound();

        // Refresh coins
        GUISceneController.SendMessage("SetCoins");
    }

    public void BuyFirstPackCoins()
    {
        if (AppEventHandler.isiOSorAndroid)
        {
            SingletonManager.Instance.PlayerBuying = true;
            LabCave.Bridge.buyProduct("com.om.downhill.super.bike.racing.stackofcoins");
        }
        else
        {
            PurchaseFirstPackCoins();
        }

    }

    /// <summary>
    /// Adds coins[0].numItems, so a pack of 500 raises CoinsEarned by 500. The second and third
    /// packs use indices 1 and 2 the same way.
    /// </summary>
    public void PurchaseFirstPackCoins()
    {
        SingletonManager.Instance.CoinsEarned += coins[0].numItems;
        SingletonManager.Instance.SaveData();

        PlayPurchaseSound();

        // Refresh coins
        GUISceneController.SendMessage("SetCoins");
    }

    public void BuySecondPackCoins()
    {
        if (AppEventHandler.isiOSorAndroid)
        {
            SingletonManager.Instance.PlayerBuying = true;
            LabCave.Bridge.buyProduct("com.om.downhill.super.bike.racing.pileofcoins");
        }
        else
        {
            PurchaseSecondPackCoins();
        }
    }

    public void PurchaseSecondPackCoins()
    {
        SingletonManager.Instance.CoinsEarned += coins[1].numItems;
        SingletonManager.Instance.SaveData();

        PlayPurchaseSound();

        // Refresh coins
        GUISceneController.SendMessage("SetCoins");
    }

    public void BuyThirdPackCoins()
    {
        if (AppEventHandler.isiOSorAndroid)
        {
            SingletonManager.Instance.PlayerBuying = true;
            LabCave.Bridge.buyProduct("com.om.downhill.super.bike.racing.vaultofcoins");
        }
        else
        {
            PurchaseThirdPackCoins();
        }
    }

    public void PurchaseThirdPackCoins()
    {
        SingletonManager.Instance.CoinsEarned += coins[2].numItems;
        SingletonManager.Instance.SaveData();

        PlayPurchaseSound();

        // Refresh coins
        GUISceneController.SendMessage("SetCoins");
    }

    private void PlayPurchaseSound()
    {
        // Plays on every call, with no check for an existing audio object.
        SingletonManager.Instance.audioManager.Play(purchaseSound, Vector3.zero, false);
    }

}
