using UnityEngine;

/// <summary>
/// Adds value times the X2 multiplier to the coin count, and raises the pickup pitch for coin
/// streaks.
/// </summary>
public class Coin : PickableItem
{
    public enum CoinType
    {
        bronze,
        silver,
        gold
    }

    public int value;

    private PitchCoinController pitchController;

    public GameObject coinValueText;
    public CoinType coinType;

    #region BUILT IN METHODS
    void Awake()
    {
        pitchController = FindObjectOfType<PitchCoinController>();
    }

    protected override void Start()
    {
        base.Start();
    }
    #endregion
    #region METHODS
    /// <summary>
    /// Picked up only while the level is playing.
    /// </summary>
    public override void OnTriggerEnter(Collider other)
    {
        //Si colisiona con el coche
        if (other.tag == "BodyCar" && SingletonManager.Instance.levelController.currentLevelState == LevelController.LevelState.playing)
        {
            //Incremento el pitch del sonido
            soundPitch = pitchController.IncreasePitch();

            //Llamo al método base
            base.OnTriggerEnter(other);
            //El coche ha colisionado conmigo y me añado coin al contador
            SingletonManager.Instance.levelController.Coins += value * SingletonManager.Instance.X2Multiplier;

            //Instancio un GameObject de texto en la posición de la moneda que muestre su valor
            GameObject newCoinValueText = Instantiate(coinValueText, transform.position, Quaternion.identity);
            //Cambio la CoinValue de la moneda instanciada
            newCoinValueText.GetComponent<CoinValueText>().CoinValue = value * SingletonManager.Instance.X2Multiplier;
        }
    }
    #endregion   
}
