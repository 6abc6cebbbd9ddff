using UnityEngine;

/// <summary>
/// Marks the folder that holds the level's modules; PatternSystem finds it and starts the track
/// with the starting module.
/// </summary>
public class Pool : MonoBehaviour
{
	public Transform startingModule;
}
