/*
 * Floating "+N" label that Coin spawns at a picked coin. Coin sets CoinValue right after
 * Instantiate, then a coroutine lifts the object every frame for totalTime seconds and destroys
 * it.
 */
using UnityEngine;
using System.Collections;

public class CoinValueText : MonoBehaviour {

    public float totalTime;
    public float speed;

    int coinValue;
    
    #region BUILT IN METHODS
    void Awake()
    {

    }

    void Start()
    {
        StartCoroutine(MoveText());
    }
    #endregion
    #region METHODS

    private IEnumerator MoveText()
    {
        float currentTime = 0;
        while(currentTime < totalTime)
        {
            currentTime += Time.deltaTime;
            // Moves speed units per frame rather than per second, so the total rise depends on how
            // many frames fit in totalTime.
            transform.position = new Vector3(transform.position.x, transform.position.y + speed, transform.position.z);
            yield return new WaitForSeconds(0f);
        }

        DestroyImmediate(this.gameObject);
    }

    #endregion
    #region PROPERTIES
    public int CoinValue
    {
        set
        {
            coinValue = value;
            this.GetComponent<TextMesh>().text = "+" + coinValue.ToString();
        }
    }
    #endregion
}
