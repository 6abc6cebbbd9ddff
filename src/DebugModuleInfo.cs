/*
 * Debug overlay that names the pooled module the car is in, plus the pattern system's current
 * level modules, drawn at the screen's lower right. Scene gizmos mark each module's end, its
 * renderer bounds and the car's position. Start finds the pattern system and car, then deactivates
 * this object.
 */
using UnityEngine;
using System.Collections.Generic;


public class DebugModuleInfo : MonoBehaviour
{
	private PatternSystem ps = null;
	private CarController car = null;
	private string text = string.Empty;
	private Color color;
	private Module currentModule = null;

    public List<string> pauseOnModule;

	void Start ()
	{
		ps = FindObjectOfType<PatternSystem> ();
		car = SingletonManager.Instance.carController;
		gameObject.SetActive (false);
	}
	void Update ()
	{
		text = string.Empty;
		color = Color.white;

		if(ps.poolUsedModules.Count > 0 )
		{
			foreach(Transform module in ps.poolUsedModules )
			{
				Module mod = module.GetComponent<Module> ();
				
				// Takes the first used module whose end, its position plus final knot x, lies
				// ahead of the car. A module at 100 with end knot 40 matches while the car's x is
				// below 140.
				if( car.transform.position.x < module.transform.position.x + mod.FinalKnotPos.x )
				{
					currentModule = mod;
					text += "Current Module: "+mod.name+", "+mod.typeOfModule+", "+mod.moduleLevel;
					break;
				}
			}
		}
		text += " ["+ ps.currentLevelModules + "]";
	}

	void OnGUI()
	{
		int h = Screen.width;
		int v =Screen.height;

		GUIStyle style = new GUIStyle ();
		Rect rect = new Rect (0, 0, h, v);
		style.alignment = TextAnchor.LowerRight;
		// Font height is a 25th of the screen height, so a 1080-pixel screen gives 43.
		style.fontSize = v / 25;
		style.normal.textColor = color;
		GUI.Label (rect, text, style);
	}

	void OnDrawGizmos()
	{

		if( ps != null )
		{
			
			Gizmos.color = Color.white;

			if(ps.poolUsedModules.Count > 0 )
			{
				foreach(Transform module in ps.poolUsedModules )
				{
					Module mod = module.GetComponent<Module> ();

					Gizmos.color = Color.cyan;
					Gizmos.DrawRay( module.transform.position + mod.FinalKnotPos, Vector3.up*100 );

					Renderer r = module.GetComponent<Renderer>();
					Gizmos.color = Color.yellow;
					Gizmos.DrawWireCube( r.bounds.center, r.bounds.size );
				}
			}

			if(car != null)
			{
				Gizmos.color = Color.red;
				Gizmos.DrawRay( car.transform.position,Vector3.up*100);
			}
		}

	}
}
