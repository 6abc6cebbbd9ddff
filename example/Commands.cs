using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Turns the player's typed commands into what Unity's player would do: button presses, touches,
/// waiting, the phone's dialog and network, and a look at the screen.
/// </summary>
public static class Commands
{
	public static TextWriter Out = Console.Out;

	public const string Help = "commands: click Type.Method [arg] | press X Y [seconds] | swipe X1 X2 | wait SECONDS | answer yes|no | network on|off | show | quit";

	/// <summary>Runs one command line; false when the player quits.</summary>
	public static bool Run (string line)
	{
		string[] w = line.Trim ().Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return true;
		switch (w [0])
		{
			case "quit":
				return false;
			case "click":
				if (w.Length < 2)
					break;
				Click (w [1], w.Length > 2 ? w [2] : null);
				return true;
			case "press":
				if (w.Length < 3)
					break;
				Press (Num (w [1]), Num (w [2]), w.Length > 3 ? Num (w [3]) : 0f);
				return true;
			case "swipe":
				if (w.Length < 3)
					break;
				Swipe (Num (w [1]), Num (w [2]));
				return true;
			case "wait":
				if (w.Length < 2)
					break;
				Host.Run (Num (w [1]));
				return true;
			case "answer":
				if (w.Length < 2 || AlleTro.Dialog.Open == null)
				{
					Out.WriteLine ("no dialog is open");
					return true;
				}
				AlleTro.Dialog.Answer (w [1] == "yes");
				Host.Step ();
				return true;
			case "network":
				if (w.Length < 2)
					break;
				Host.SetReachability (w [1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork);
				Host.Step ();
				return true;
			case "show":
				Out.Write (Show ());
				return true;
		}
		Out.WriteLine (Help);
		return true;
	}

	static float Num (string s)
	{
		return float.Parse (s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A tap on the button bound to Type.Method: NGUI's OnPress down and up to the button, then the
	/// method on the active instance, as the button's onClick would call it.
	/// </summary>
	public static void Click (string target, string arg)
	{
		GameObject button = GameObject.Find (target);
		if (button == null || !Clickable (button))
		{
			Out.WriteLine ("no button for " + target + " on the screen");
			return;
		}
		int dot = target.LastIndexOf ('.');
		Type type = typeof (SingletonManager).Assembly.GetType (target.Substring (0, dot));
		UnityEngine.Object instance = type != null ? UnityEngine.Object.FindObjectOfType (type) : null;
		MethodInfo method = null;
		if (instance != null)
			foreach (MethodInfo m in type.GetMethods (BindingFlags.Public | BindingFlags.Instance))
				if (m.Name == target.Substring (dot + 1) && m.GetParameters ().Length <= (arg == null ? 0 : 1))
					method = m;
		if (method == null)
		{
			Out.WriteLine ("nothing answers " + target);
			return;
		}
		button.SendMessage ("OnPress", true, SendMessageOptions.DontRequireReceiver);
		button.SendMessage ("OnPress", false, SendMessageOptions.DontRequireReceiver);
		ParameterInfo[] ps = method.GetParameters ();
		object[] args = new object[ps.Length];
		if (ps.Length == 1)
			args [0] = Convert.ChangeType (arg, ps [0].ParameterType, CultureInfo.InvariantCulture);
		try
		{
			method.Invoke (instance, args);
		} catch (TargetInvocationException e)
		{
			// As in Unity, an exception in a button's handler goes to the log and the game goes on.
			Debug.LogException (e.InnerException ?? e);
		}
		Host.Step ();
	}

	/// <summary>
	/// Whether a button's onClick fires: its collider (if any) takes touches and its NGUI button
	/// component (if any) is enabled, as NGUI's UIButton asks before calling onClick.
	/// </summary>
	public static bool Clickable (GameObject button)
	{
		Collider collider = button.GetComponent<Collider> ();
		UIButtonColor ngui = button.GetComponent<UIButtonColor> ();
		return (collider == null || collider.enabled) && (ngui == null || ngui.enabled);
	}

	/// <summary>A finger (and the mouse) down at x, y for the given seconds, then up.</summary>
	public static void Press (float x, float y, float seconds)
	{
		Vector3 p = new Vector3 (x, y, 0);
		GameObject pedal = null;
		foreach (var area in SceneKit.PressAreas)
			if (area.Value && area.Value.activeInHierarchy && area.Key.Contains (new Vector2 (x, y)))
				pedal = area.Value;
		if (pedal)
			pedal.SendMessage ("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Host.SetMouse (p, true);
		Host.SetTouches (new Touch { position = p, phase = TouchPhase.Began });
		Host.Step ();
		Host.Run (seconds);
		if (pedal)
			pedal.SendMessage ("OnPress", false, SendMessageOptions.DontRequireReceiver);
		Host.SetMouse (p, false);
		Host.SetTouches (new Touch { position = p, phase = TouchPhase.Ended });
		Host.Step ();
		Host.SetTouches ();
		Host.Step ();
	}

	/// <summary>One finger from x1 to x2 across the middle of the screen.</summary>
	public static void Swipe (float x1, float x2)
	{
		float y = Screen.height / 2;
		Host.SetTouches (new Touch { position = new Vector2 (x1, y), phase = TouchPhase.Began });
		Host.Step ();
		Host.SetTouches (new Touch { position = new Vector2 (x2, y), phase = TouchPhase.Ended });
		Host.Step ();
		Host.SetTouches ();
		Host.Step ();
	}

	/// <summary>
	/// What the screen shows: the scene, its active panels and labels, the buttons that a click
	/// reaches now, the sounds playing, and the coins.
	/// </summary>
	public static string Show ()
	{
		StringBuilder s = new StringBuilder ();
		s.AppendLine ("scene: " + Host.SceneName);
		StringBuilder panels = new StringBuilder ();
		StringBuilder labels = new StringBuilder ();
		StringBuilder buttons = new StringBuilder ();
		StringBuilder sounds = new StringBuilder ();
		foreach (GameObject go in Host.SceneObjects)
		{
			if (!go.activeInHierarchy)
				continue;
			if (go.GetComponent<UIPanel> () != null)
				panels.Append (" " + go.name);
			UILabel label = go.GetComponent<UILabel> ();
			if (label != null && label.enabled && label.text != "")
				labels.Append (" " + go.name + "=\"" + label.text + "\"");
			if (go.name.IndexOf ('.') > 0 && go.GetComponent<UIButtonColor> () != null && Clickable (go))
				buttons.Append (" " + go.name);
			AudioSource source = go.GetComponent<AudioSource> ();
			if (source != null && source.isPlaying)
				sounds.Append (" " + go.name + (source.mute ? " (muted)" : ""));
		}
		s.AppendLine ("panels:" + panels);
		s.AppendLine ("labels:" + labels);
		s.AppendLine ("buttons:" + buttons);
		s.AppendLine ("sounds:" + sounds);
		s.AppendLine ("coins: " + SingletonManager.Instance.CoinsEarned);
		if (ShowLevel != null)
			ShowLevel (s);
		return s.ToString ();
	}

	/// <summary>The level's part of show (state, car, fuel, life, score), set by the level scene.</summary>
	public static Action<StringBuilder> ShowLevel;
}
