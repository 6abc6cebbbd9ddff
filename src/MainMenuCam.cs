using UnityEngine;

public class MainMenuCam : MonoBehaviour {

    public Transform[] cameraPositions;

	// Use this for initialization
	void Start ()
    {
        // Needs at least one entry; only the first is used.
        transform.position = cameraPositions[0].position;
	}
}
