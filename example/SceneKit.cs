using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What the Unity editor would have put into the scenes: objects, placeholder assets and the
/// buttons' onClick bindings. Placeholder clips and textures are blank.
/// </summary>
public static class SceneKit
{
	/// <summary>Screen areas that the host's press also presses (the level's pedals).</summary>
	public static readonly List<KeyValuePair<Rect, GameObject>> PressAreas = new List<KeyValuePair<Rect, GameObject>> ();

	/// <summary>An object at a local position under its parent (world position for a root).</summary>
	public static GameObject Obj (string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject (name);
		if (parent != null)
			go.transform.SetParent (parent, false);
		go.transform.localPosition = new Vector3 (x, y, z);
		return go;
	}

	public static T Add<T> (string name, Transform parent = null) where T : Component
	{
		return Obj (name, parent).AddComponent<T> ();
	}

	/// <summary>A blank placeholder clip of the given length (seconds).</summary>
	public static AudioClip Clip (string name, float length = 1f)
	{
		return new AudioClip (name, length);
	}

	public static Texture2D Texture ()
	{
		return new Texture2D (4, 4);
	}

	/// <summary>
	/// An NGUI button whose onClick calls target ("Type.Method"): the object carries that name, a
	/// UIButton (or T) and a collider, so the host's click finds it.
	/// </summary>
	public static T Button<T> (string target, Transform parent) where T : UIButtonColor
	{
		GameObject go = Obj (target, parent);
		go.AddComponent<BoxCollider> ();
		UISprite sprite = go.AddComponent<UISprite> ();
		T button = go.AddComponent<T> ();
		button.tweenTarget = sprite.gameObject;
		return button;
	}

	public static UIButton Button (string target, Transform parent)
	{
		return Button<UIButton> (target, parent);
	}

	/// <summary>An NGUI panel: a root that RefreshPanelNGUI and show look for.</summary>
	public static GameObject Panel (string name, Transform parent)
	{
		GameObject go = Obj (name, parent);
		go.AddComponent<UIPanel> ();
		return go;
	}

	public static UISprite Sprite (string name, Transform parent)
	{
		return Add<UISprite> (name, parent);
	}

	public static UILabel Label (string name, Transform parent, string text = "")
	{
		UILabel label = Add<UILabel> (name, parent);
		label.text = text;
		return label;
	}

	/// <summary>
	/// Gives every still-unassigned public reference field of the component (GameObject,
	/// Transform or a component type) a placeholder child object named after the field, and fills
	/// unassigned clips and textures with blank ones.
	/// </summary>
	public static void Placeholders (Component c)
	{
		foreach (FieldInfo f in c.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.IsDefined (typeof (HideInInspector), true))
				continue;
			object value = f.GetValue (c);
			if (value is UnityEngine.Object && (UnityEngine.Object)value)
				continue;
			Type t = f.FieldType;
			if (t == typeof (AudioClip))
				f.SetValue (c, Clip (f.Name));
			else if (typeof (Texture).IsAssignableFrom (t))
				f.SetValue (c, Texture ());
			else if (t == typeof (GameObject))
				f.SetValue (c, Obj (f.Name, c.transform));
			else if (t == typeof (Transform))
				f.SetValue (c, Obj (f.Name, c.transform).transform);
			else if (typeof (Component).IsAssignableFrom (t) && !t.IsAbstract)
				f.SetValue (c, Obj (f.Name, c.transform).AddComponent (t));
		}
	}
}
