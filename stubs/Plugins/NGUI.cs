// Stand-in for NGUI (the UI toolkit plugin): the widgets, buttons and tweens that the game's scripts
// use, with only the members they call. Widgets hold their text, colour and texture; nothing is drawn.
// Tweens advance on Update by Time.deltaTime / duration while enabled and set their value.
using System;
using UnityEngine;

/// <summary>Base of the drawn UI elements: a colour and the left/right anchors.</summary>
public class UIWidget : MonoBehaviour
{
	/// <summary>One edge's anchor: a pixel offset from the target.</summary>
	[Serializable]
	public class AnchorPoint
	{
		public int absolute;

		public void Set (float relative, float absolute)
		{
			this.absolute = (int)Math.Floor (absolute + 0.5f);
		}
	}

	public Color color = Color.white;
	public AnchorPoint leftAnchor = new AnchorPoint ();
	public AnchorPoint rightAnchor = new AnchorPoint ();

	/// <summary>Resizes the widget to its image's pixel size; nothing to resize here.</summary>
	public virtual void MakePixelPerfect () { }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget { }

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

/// <summary>A panel; the game refreshes it by broadcasting Update, which here has nothing to redraw.</summary>
public class UIPanel : MonoBehaviour
{
	void Update () { }
}

public class UIProgressBar : MonoBehaviour
{
	public UIWidget foregroundWidget;
	float mValue = 1f;

	/// <summary>Fill amount, kept within 0..1.</summary>
	public float value
	{
		get { return mValue; }
		set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

/// <summary>
/// Tints its tween target by state (normal, pressed, disabled) through a TweenColor when it gets the
/// OnPress message of the UI camera. On a touch screen no hover or drag messages come.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color pressed = new Color (0.72f, 0.64f, 0.48f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	protected Color mDefaultColor;
	protected State mState = State.Normal;
	bool mInitDone;

	/// <summary>The colour of the normal state: the target widget's colour when first asked.</summary>
	public Color defaultColor
	{
		get { Init (); return mDefaultColor; }
		set
		{
			Init ();
			mDefaultColor = value;
			if (mState == State.Normal)
				UpdateColor (true);
		}
	}

	public State state
	{
		get { return mState; }
		set { SetState (value, false); }
	}

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	protected virtual void Awake () { Init (); }

	void Init ()
	{
		if (mInitDone) return;
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget w = tweenTarget.GetComponent<UIWidget> ();
		mDefaultColor = w != null ? w.color : Color.white;
	}

	protected virtual void OnHover (bool isOver) { }

	protected virtual void OnPress (bool isPressed)
	{
		if (isEnabled) SetState (isPressed ? State.Pressed : State.Normal, false);
	}

	protected virtual void OnDragOver () { }

	protected virtual void OnDragOut () { }

	public virtual void SetState (State state, bool instant)
	{
		Init ();
		if (mState == state) return;
		mState = state;
		UpdateColor (instant);
	}

	/// <summary>Tweens the target towards the current state's colour (at once when instant).</summary>
	public void UpdateColor (bool instant)
	{
		Init ();
		Color c = mState == State.Pressed ? pressed
			: mState == State.Disabled ? disabledColor
			: mDefaultColor;
		TweenColor tc = TweenColor.Begin (tweenTarget, duration, c);
		if (instant && tc != null)
		{
			tc.value = tc.to;
			tc.enabled = false;
		}
	}
}

/// <summary>A button: disabling it switches its collider off (so it gets no touches) and shows it disabled.</summary>
public class UIButton : UIButtonColor
{
	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider c = GetComponent<Collider> ();
			return c == null || c.enabled;
		}
		set
		{
			Collider c = GetComponent<Collider> ();
			if (c != null) c.enabled = value;
			else enabled = value;
			SetState (value ? State.Normal : State.Disabled, false);
		}
	}
}

/// <summary>
/// Base of the tweens: a factor going 0→1 (or back) over duration seconds while enabled; a Once
/// tween disables itself at the end.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	protected float mFactor;
	protected float mDirection = 1f;

	protected virtual void Update ()
	{
		mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;
		bool finished = false;
		if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDirection = -mDirection; }
		}
		else
		{
			finished = mFactor > 1f || mFactor < 0f;
		}
		mFactor = Clamp01 (mFactor);
		Sample (mFactor, finished);
		if (finished) enabled = false;
	}

	/// <summary>Back to the start of the current direction, with the start value applied.</summary>
	public void ResetToBeginning ()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample (mFactor, false);
	}

	public void PlayForward () { Play (true); }

	public void Play (bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void Sample (float factor, bool isFinished) { OnUpdate (factor, isFinished); }

	protected abstract void OnUpdate (float factor, bool isFinished);

	/// <summary>The tween of type T on go (added if missing), restarted forward, once, over duration.</summary>
	protected static T Begin<T> (GameObject go, float duration) where T : UITweener
	{
		T t = go.GetComponent<T> ();
		if (t == null) t = go.AddComponent<T> ();
		t.style = Style.Once;
		t.duration = duration;
		t.mFactor = 0f;
		t.mDirection = 1f;
		t.enabled = true;
		return t;
	}

	protected static float Clamp01 (float f) { return f < 0f ? 0f : (f > 1f ? 1f : f); }
}

/// <summary>Tweens its object's local scale.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate (float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

/// <summary>Tweens the colour of the widget on its object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color value
	{
		get { return GetComponent<UIWidget> ().color; }
		set { GetComponent<UIWidget> ().color = value; }
	}

	protected override void OnUpdate (float factor, bool isFinished) { value = Color.Lerp (from, to, factor); }

	/// <summary>Starts a colour tween on go from its current colour to color.</summary>
	public static TweenColor Begin (GameObject go, float duration, Color color)
	{
		if (go == null) return null;
		TweenColor tc = Begin<TweenColor> (go, duration);
		tc.from = tc.value;
		tc.to = color;
		return tc;
	}
}

/// <summary>Tweens the volume of the AudioSource on its object; the source is enabled only while audible.</summary>
public class TweenVolume : UITweener
{
	public float from = 0f;
	public float to = 1f;

	protected override void OnUpdate (float factor, bool isFinished)
	{
		AudioSource s = GetComponent<AudioSource> ();
		if (s == null) return;
		s.volume = from * (1f - factor) + to * factor;
		s.enabled = s.volume > 0.01f;
	}
}
