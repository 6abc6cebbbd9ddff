/*
 * Reads the first touch or a held left mouse button each frame and, while the level is starting or
 * playing, turns the screen side into accelerate or reverse. The first press also moves the level
 * from starting to playing. Releasing the mouse button stops the car.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{
	public System.Action pressRightScreen = () => { };
	public System.Action pressLeftScreen = () => { };

	void Start ()
	{
		SingletonManager.Instance.inputController = this;
	}

	void Update ()
	{
		// && binds before ||, so this is true for a touch that just began or for any frame the
		// mouse button is held.
		if (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Began || Input.GetMouseButton (0))
		{
			if (SingletonManager.Instance.levelController.currentLevelState == LevelController.LevelState.playing || SingletonManager.Instance.levelController.currentLevelState == LevelController.LevelState.starting)
			{
				if (SingletonManager.Instance.levelController.currentLevelState == LevelController.LevelState.starting)
				{
					SingletonManager.Instance.levelController.SwitchState (LevelController.LevelState.playing);
				}
				
				// The side is read from Input.mousePosition; on a 1080-wide screen x = 540 falls
				// in neither branch.
				if ((Input.mousePosition.x > 0 && (Input.mousePosition.x < Screen.width / 2)))
				{
					pressLeftScreen ();
					SingletonManager.Instance.carController.SwitchCarState (CarController.currentCarState.reverse);

				} else if (Input.mousePosition.x > Screen.width / 2 && Input.mousePosition.x < Screen.width)
				{
					pressRightScreen ();
					SingletonManager.Instance.carController.SwitchCarState (CarController.currentCarState.accelerate);
				}
			}
		} else
			if (Input.GetMouseButtonUp (0))
		{
			SingletonManager.Instance.carController.StopingMovement ();
		}
	}
}
