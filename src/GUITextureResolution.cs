/*
 * Picks one of two textures for the attached UITexture at start, based on the screen's aspect
 * ratio.
 */
using UnityEngine;

public class GUITextureResolution : MonoBehaviour {

    public bool calculatePixelSize;
     public Texture2D iphoneTexture;
    public Texture2D ipadTexture;
    UITexture texture;
	// Use this for initialization
	void Start () {

        texture = transform.GetComponent<UITexture>();
        // Dividing the long side by the short side ignores orientation. For example, 1136x640
        // gives 1.775 and uses iphoneTexture, while 1024x768 gives 1.333 and uses ipadTexture.
        float aspectRatio = 0;
        if(Screen.height > Screen.width){
        aspectRatio = (float)Screen.height / Screen.width;
        }
        else{
        aspectRatio = (float)Screen.width / Screen.height;
        }
        if(aspectRatio >= 1.5)
        {
         texture.mainTexture = iphoneTexture;
        }
        else{
        texture.mainTexture = ipadTexture;
        }
	}
}
