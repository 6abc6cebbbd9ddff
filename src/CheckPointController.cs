/*
 * Keeps a running checkpoint tally of coins and points that persists across scene loads and
 * registers itself with SingletonManager on Start. StartFromCheckPoint restores the stored coins
 * into the level controller and counts one continue, and CanContinue compares that count with the
 * inspector-set limit.
 */
using UnityEngine;

public class CheckPointController : MonoBehaviour {
	private int currentCoins;
	private int currentScore;
	public int numberOfcontinues;
	private int continuesDone;
	private bool isADSeen;

	void Start () {
		SingletonManager.Instance.checkPointController = this;
		DontDestroyOnLoad(gameObject);
		isADSeen = false;
	}

	/// <summary>
	/// Only coins are restored here; the score controller is reset rather than given the stored
	/// currentScore.
	/// </summary>
	public void StartFromCheckPoint(){
		SingletonManager.Instance.levelController.Coins = currentCoins;
		SingletonManager.Instance.scoreController.Reset();
		continuesDone++;
	}

	public void UpdateCheckPoint(int coins, int points){
		currentCoins += coins;
		currentScore += points; 
	}

	public void DestroyController(){
		Destroy(this.gameObject);
	}

	/// <summary>
	/// With numberOfcontinues 1, the first check passes (0 &lt; 1), and after one
	/// StartFromCheckPoint it fails (1 &lt; 1).
	/// </summary>
	public bool CanContinue(){
		return (continuesDone<numberOfcontinues)?true:false;
	}

	public int CurrentCoins{
		get{return currentCoins;}
		set{currentCoins = value;}
	}

	public int CurrentPoints{
		get{return currentScore;}
		set{currentScore = value;}
	}

	public bool IsADSeen{
		get{return isADSeen;}
		set{isADSeen = value;}
	}

	public int ContinuesDone{
		get{return continuesDone;}
		set{continuesDone = value;}
	}
}
