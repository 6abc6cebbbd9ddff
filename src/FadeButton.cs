/*
 * A UIButton that ignores hover and drag and tints between its own pressed and unpressed colours.
 * Five seconds after Start it begins fading: each press event then lowers alpha by 0.08. Once
 * alpha is no longer positive, the next event deactivates the object.
 */
using UnityEngine;

public class FadeButton : UIButton {
	private Color pressedColor;
	private Color unPressedColor;
	private bool canHide;
	private float currentAlphaValue = 1.0f;
	private float timeToHide = 5.0f;

	void Start () {
		pressedColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		unPressedColor = defaultColor;
		Invoke("SwitchOffCanPress", timeToHide);
	}

	private void SwitchOffCanPress(){
		canHide = true;
	}

	protected override void OnHover(bool isOver){}
	protected override void OnDragOut(){}
	protected override void OnDragOver(){}

	protected override void OnPress(bool isPressed)
	{
		if(currentAlphaValue>0){
			if (isPressed)
				SetState(State.Pressed, false);
			else
				SetState(State.Normal, false);
			// Both press-down and release call OnPress, so a tap lowers alpha twice. Starting from
			// 1.0, thirteen events give about -0.04, so the fourteenth event hides the button.
			if(canHide == true){
				currentAlphaValue -=0.08f;
				pressedColor.a = currentAlphaValue;
				unPressedColor.a = currentAlphaValue;
			}
		}else{
			pressedColor.a = 0f;
			unPressedColor.a = 0f;
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// A new tween starts only when the state changes, and it goes through NewUpdateColor so the
	/// fading colours are used instead of the base button colours.
	/// </summary>
	public override void SetState (State state, bool immediate)
	{
		if (mState != state)
		{
			mState = state;
			NewUpdateColor(immediate);
		}
	}
	
	void NewUpdateColor (bool instant)
	{
		TweenColor tc;
		
		// Choose the color based on the state
		switch (mState)
		{
		case State.Pressed: 
			tc = TweenColor.Begin(tweenTarget, duration, pressedColor); 
			break;
		case State.Normal: 
			tc = TweenColor.Begin(tweenTarget, duration, unPressedColor); 
			break;
		default:
			tc = TweenColor.Begin(tweenTarget, duration, mDefaultColor); 
			break;
		}
		// An instant change jumps the tween to its target colour and disables it, so no animation
		// plays.
		if (instant && tc != null)
		{
			tc.value = tc.to;
			tc.enabled = false;
		}
	}
}
