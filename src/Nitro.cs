using UnityEngine;

/// <summary>
/// Gives the car a nitro boost on contact, with no check of the level state.
/// </summary>
public class Nitro : PickableItem
{
    public float timeDuration;
    public float nitroXForce;
    #region BUILT IN METHODS
    public override void OnTriggerEnter(Collider other)
    {
        //Si colisiona con el coche
        if (other.tag == "BodyCar")
        {
            base.OnTriggerEnter(other);
            
            //El coche ha colisionado conmigo y me añade la propiedad de nitro
            SingletonManager.Instance.carController.ApplyNitro(timeDuration, nitroXForce, true);
        }
    }
    #endregion
}
