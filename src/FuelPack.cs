using UnityEngine;

/// <summary>
/// Refills fuel only while the level is playing, then raises onHighFuel so the low-fuel watch
/// starts again.
/// </summary>
public class FuelPack : PickableItem
{
    #region BUILT IN METHODS
    public override void OnTriggerEnter(Collider other)
    {
        //Si colisiona con el coche
        if (other.tag == "BodyCar" && SingletonManager.Instance.levelController.currentLevelState == LevelController.LevelState.playing)
        {
            base.OnTriggerEnter(other);
            //El coche ha colisionado con mis litros de fuel y se los añado en su método adecuado
            SingletonManager.Instance.carController.RefillFuel();
            // Called directly, so it throws if nothing is subscribed.
            SingletonManager.Instance.carController.onHighFuel();
        }
    }
    #endregion
}
