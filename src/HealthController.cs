/*
 * Holds the car's life points, lowers them on hits reported by CollisionDetection and starts a
 * loss once they reach zero. Start waits until MaxLifePoints is set, then adds it to
 * initLifePoints and stores that sum as the new maximum. Die only acts while the level is playing,
 * and the dying flag stops CheckLifePoints from calling it twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealthController : MonoBehaviour {

    #region Variables públicas

    public int initLifePoints;
    public int minSpeedLifePoint = -5;
    public int maxSpeedLifePoint = 9;

    #endregion

    #region Variables privadas

    float maxLifePoints;
	float currentLifePoints;
	bool maxLifeSetted;
	bool dying;

    #endregion

    #region Acciones

    public System.Action onLoseByLife = () => { };

    #endregion

    #region Start

    IEnumerator Start ()
	{
		SingletonManager.Instance.healthController = this;
		currentLifePoints = initLifePoints;
		// Checks once per frame until the MaxLifePoints setter runs; if it never runs, the maximum
		// is never combined with initLifePoints.
		while (!maxLifeSetted) 
		{
			yield return new WaitForSeconds(0f);
		}
		currentLifePoints += maxLifePoints;
		maxLifePoints = currentLifePoints;
	}

	#endregion

	#region Losing

	///<summary> Esta función sirve para lanzar el estado de pérdida</summary>
	public void Die ()
	{
        if (SingletonManager.Instance.levelController.currentLevelState == LevelController.LevelState.playing)
        {
			
			dying = true;
			onLoseByLife ();
        	SingletonManager.Instance.soundController.PlayExplodeCar ();
        	SingletonManager.Instance.levelController.SwitchState (LevelController.LevelState.loseGame);
        }
	}

    #endregion

    #region Receive damage

    ///<summary>
    ///Esta función sirve para recibir daño dependiendo de la velocidad que recibe del impacto
    ///</summary>
    public void ReceiveDamage (CollisionDetection.Colliders thatCollider)
	{
		SingletonManager.Instance.soundController.PlayHitCar ();
        if (thatCollider == CollisionDetection.Colliders.Top)
        {
            // A hit on the top collider drops life straight to zero, so CheckLifePoints calls Die
            // unless the car is already dying.
            currentLifePoints = 0;
        }
        else
        {
            // Damage is the car's x speed clamped to minSpeedLifePoint..maxSpeedLifePoint, then
            // made positive and rounded. With the defaults, x velocity -7.3 clamps to -5 and costs
            // 5 points, and 12 clamps to 9 and costs 9.
            currentLifePoints -= Mathf.RoundToInt(Mathf.Abs(Mathf.Clamp(SingletonManager.Instance.carController.myRB.velocity.x, minSpeedLifePoint, maxSpeedLifePoint)));
        }
        CheckLifePoints ();
	}

    #region Check life

    ///<summary>En esta función comprueba que el valor de la vida no sea menor a 0 y lo inhabilita</summary>
    void CheckLifePoints ()
    {
        if (this.currentLifePoints <= 0 && !dying)
        {
			currentLifePoints = 0;
            Die ();
        }
    }

    #endregion

    #endregion

    #region Getters and setters

    public float MaxLifePoints { get{return maxLifePoints;} set{maxLifeSetted = true; maxLifePoints = value;} }
    public float CurrentLifePoints {get { if(currentLifePoints < 0){ currentLifePoints = 0; } return currentLifePoints; }
        set { currentLifePoints = value; if (currentLifePoints < 0) { currentLifePoints = 0; } }
    }

	#endregion
}
