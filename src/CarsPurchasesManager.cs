/*
 * Unlocks cars by index: 1 to 3 are single cars and -1 is all three. Each index maps to a store
 * product ID, and ownership is kept as flags on the shared SingletonManager. On iOS or Android,
 * TryToPurchase only starts a store purchase, sets PlayerBuying and returns false, so the unlock
 * waits until PurchaseCar is called later. On other platforms it calls PurchaseCar at once and
 * returns true. PurchaseCar and RefundCar each write the flags and persist them with SaveData.
 */
using UnityEngine;

public class CarsPurchasesManager : MonoBehaviour
{
    public AudioClip purchaseSound;

    void Start()
    {
        // Registers this instance on the shared SingletonManager, where other code reaches it.
        SingletonManager.Instance.carPurchasesManager = this;
    }

    /// <summary>
    /// Index 0 and any other unmatched index, including -1, get the literal "Buy" label instead of
    /// a localized store price.
    /// </summary>
    public string GetPrice(int indexCar)
    {
        switch (indexCar)
        {
            case 1:
                return LabCave.Bridge.getProductLocalizedPrice("com.om.downhill.super.bike.racing.secondcar");
            case 2:
                return LabCave.Bridge.getProductLocalizedPrice("com.om.downhill.super.bike.racing.thirdcar");
            case 3:
                return LabCave.Bridge.getProductLocalizedPrice("com.om.downhill.super.bike.racing.fourthcar");
            default:
                return "Buy";
        }
    }

	/// <summary>
	/// Returns true only when the car has been unlocked inside this call; false means no unlock has
	/// happened yet.
	/// </summary>
	public bool TryToPurchase (int indexCar)
    {
        if (AppEventHandler.isiOSorAndroid)
        {
            // Sets the shared buying flag before the store request; no flag is changed for the car
            // in this branch.
            SingletonManager.Instance.PlayerBuying = true;
            
            switch (indexCar)
            {
                case -1: // unlock all
                    LabCave.Bridge.buyProduct("com.om.downhill.super.bike.racing.unlockall");
                    break;
                case 1: // first car
                    LabCave.Bridge.buyProduct("com.om.downhill.super.bike.racing.secondcar");
                    break;
                case 2: // second car
                    LabCave.Bridge.buyProduct("com.om.downhill.super.bike.racing.thirdcar");
                    break;
                case 3: // third car
                    LabCave.Bridge.buyProduct("com.om.downhill.super.bike.racing.fourthcar");
                    break;
            }

        }
        else // On the editor, we don't need to wait anything
        {
            PurchaseCar(indexCar);
            return true;
        }

        // Reached only on iOS or Android, whatever the index.
        return false;
    }

    /// <summary>
    /// Index -1 sets all three flags. An index outside -1 and 1 to 3 sets none, but it still plays
    /// the sound, saves and disables the unlock-all button.
    /// </summary>
    public void PurchaseCar(int indexCar)
    {
        Debug.Log("Purchase car: " + indexCar);
        switch (indexCar)
        {
            case -1: // unlock all
                SingletonManager.Instance.Car01Purchased = 1;
                SingletonManager.Instance.Car02Purchased = 1;
                SingletonManager.Instance.Car03Purchased = 1;
                break;
            case 1: // first car
                SingletonManager.Instance.Car01Purchased = 1;
                break;
            case 2: // second car
                SingletonManager.Instance.Car02Purchased = 1;
                break;
            case 3: // third car
                SingletonManager.Instance.Car03Purchased = 1;
                break;
        }

        PlayPurchaseSound();
        SingletonManager.Instance.SaveData();
        SingletonManager.Instance.mainMenu.DisableUnlockAllButton();
    }

    /// <summary>
    /// Mirrors PurchaseCar by clearing the same flags to 0 and saving, with no sound or menu
    /// change.
    /// </summary>
    public void RefundCar(int indexCar)
    {
        Debug.Log("Refund car: " + indexCar);
        switch (indexCar)
        {
            case -1: // unlock all
                SingletonManager.Instance.Car01Purchased = 0;
                SingletonManager.Instance.Car02Purchased = 0;
                SingletonManager.Instance.Car03Purchased = 0;
                break;
            case 1: // first car
                SingletonManager.Instance.Car01Purchased = 0;
                break;
            case 2: // second car
                SingletonManager.Instance.Car02Purchased = 0;
                break;
            case 3: // third car
                SingletonManager.Instance.Car03Purchased = 0;
                break;
        }

        SingletonManager.Instance.SaveData();
    }

    private void PlayPurchaseSound()
    {
        // Skips playback while a GameObject named "Audio: " followed by the clip name exists, so
        // the clip is not started again over itself.
        if(!GameObject.Find("Audio: " + purchaseSound.name))
            SingletonManager.Instance.audioManager.Play(purchaseSound, Vector3.zero, false);
    }
}
