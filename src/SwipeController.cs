/*
 * Reads single-finger horizontal swipes and tells the main menu to change car once a swipe covers
 * more than minDist pixels.
 */
using UnityEngine;

public class SwipeController : MonoBehaviour {
	
	private float startPos;
	private float endPos;
	public int minDist = 200;
	
	// Update is called once per frame
	void Update () 
	{
		CheckTouch ();
	}
	
	private void CheckTouch()
	{
		if (SingletonManager.Instance.mainMenu.CanMove)
		{
			if(Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began)
			{
				startPos = 0;
				endPos = 0;
				startPos = Input.GetTouch (0).position.x;
			}
			else if(Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				endPos = Input.GetTouch (0).position.x;
				
				// A leftward swipe selects the previous car, e.g. start 600, end 350 gives 250 >
				// 200.
				if (endPos < startPos && (Mathf.Abs(endPos-startPos)>minDist))
				{
                    SingletonManager.Instance.mainMenu.PreviusCar();
				}
				else
				if (endPos > startPos && (Mathf.Abs(endPos-startPos)>minDist))
				{
                    SingletonManager.Instance.mainMenu.NextCar();
				}
			}
			else if(Input.touchCount == 0 || Input.touchCount >= 2)
			{
				// No touch, or several fingers, clears the stored positions so the next swipe
				// starts fresh.
				startPos = 0;
				endPos = 0;
			}	
		}
		else
		{
			startPos = 0;
			endPos = 0;
		}
	}

}
