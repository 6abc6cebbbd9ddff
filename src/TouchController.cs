using UnityEngine;

public class TouchController : MonoBehaviour 
{
	public Camera rayCamera;
	
	private Collider rayCollider;
	private Ray ray;
	private RaycastHit hit;
	
    // Update is called once per frame
    void Update ()
    {
    }
	
	/// <summary>
	/// Nothing calls CheckTouch here; only the public NextCar and PreviousCar callbacks act.
	/// </summary>
	private void CheckTouch()
	{
		ray = rayCamera.ScreenPointToRay(new Vector3 (Input.mousePosition.x, Input.mousePosition.y));
		// The ray length scales with the direction vector, so hits come from roughly 10 units
		// along it.
		if(Physics.Raycast (ray.origin, (ray.direction * 10) , out hit))
		{
			rayCollider = hit.collider;
		}
		else
		{
			rayCollider = null;
		}

		// A tap acts only when it hits no collider, so taps on 3D UI do not also switch cars.
		if (SingletonManager.Instance.mainMenu.CanMove && rayCollider == null)
		{
			if(Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetMouseButtonDown(0) ) 	
			{
				// Tapping the left half selects the next car and the right half the previous; x
				// exactly at 0, half width or full width does nothing.
				if (Input.mousePosition.x > 0 && Input.mousePosition.x <(Screen.width / 2))
				{
					SingletonManager.Instance.mainMenu.NextCar();
				}
				else if (Input.mousePosition.x > (Screen.width / 2) && Input.mousePosition.x < Screen.width)
				{
					SingletonManager.Instance.mainMenu.PreviusCar();
				}
			}
		} 
	}

	/// <summary>
	/// Callback para avanzar al siguiente coche en el menú principal.
	/// </summary>
	public void NextCar(){
		SingletonManager.Instance.mainMenu.NextCar ();
	}	
	/// <summary>
	/// Callback para retroceder al coche anterior en el menú principal.
	/// </summary>	
	public void PreviousCar(){
		SingletonManager.Instance.mainMenu.PreviusCar ();
	}

}
