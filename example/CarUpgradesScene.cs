using UnityEngine;

public static class CarUpgradesScene
{
	public static void Build ()
	{
	}
}
