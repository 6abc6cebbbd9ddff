using UnityEngine;

public class ScreenFadeInOut : MonoBehaviour
{
	
	public Texture2D FadeOutTexture;
	
	//Define if the script should start fading in
	public bool StartFadingIn = true;
	public float FadeInDuration = 3;
	public float FadeOutDuration = 3;
	public bool PlayOnAwake;
	
	private bool isFading;
	//Define if the fading is in or out
	private bool isFadeIn = true;
	private float alpha;
	private string nextScene;
	//Invoked when a fade in finishes
	public System.Action finishFadeIn =  delegate{};
	//Checking if this fading can be placed
	private bool allowFading = true;
	private int indexScene = -1;

	//Optional Loading Function
	public bool useLoadingText;
	public GUIStyle loadingStyle;
	private static System.Action alc;
	private bool showLoadingText;

	void Start()
	{
		FadeOutTexture.wrapMode = TextureWrapMode.Repeat;
		isFadeIn = StartFadingIn;
		if(isFadeIn) // if this is a Fade In then apply alpha = 1 [ opaque ]
			alpha = 1;
		isFading = PlayOnAwake;
	}
	
	void OnGUI()
	{
		if(isFading)
		{
			//Check if its a fading in
			if(isFadeIn)
			{
				//Decrease the Alpha [ transparent ]
				alpha -= Mathf.Clamp01(Time.deltaTime) / (FadeInDuration * 2);
			}
			else  // its a fading out
			{
				//Increase the Alpha [ opaque ]
				alpha += Mathf.Clamp01(Time.deltaTime) / (FadeOutDuration * 2);
			}
			
			// Fading stops only once alpha leaves 0..1, so the scene load or finishFadeIn runs
			// once per fade.
			if(alpha < 0 || alpha > 1)
			{
				//Stop fading
				isFading = false;
				if(alpha > 1) //If it is a fading out, then we need to call next scene
				{
					showLoadingText = true;
					//We have to check first if we are suppose to call by string
					if(indexScene>-1)
					{
						Application.LoadLevel(indexScene); //Load the next scene
					}
					else if(nextScene != null)
					{
						Application.LoadLevel(nextScene); //Load the next scene
					}
				}
				else if(alpha < 0) //If it is a fading in
				{
					//Play event here
					finishFadeIn();
				}
			}
		}

		// Nothing is drawn at alpha 0 or below, and HideFade hides the overlay even mid-fade.
		if(allowFading && alpha > 0)
		{
			//Set the Texture to transparent and applying alpha
			Color matColor = GUI.color;
			// GUI.color is restored afterwards so later OnGUI drawing keeps its own alpha.
			float oldAlpha = matColor.a;
			matColor.a = alpha;
			GUI.color = matColor;
			//Draw the texture
			GUI.DrawTextureWithTexCoords(new Rect(0, 0, Screen.width, Screen.height), FadeOutTexture, new Rect(0,0,1,1));

			matColor.a = oldAlpha;
			GUI.color = matColor;

			// The loading text shows only after a fade out completes and only while the overlay is
			// drawn.
			if(showLoadingText && useLoadingText)
			{
				GUI.TextField(new Rect(Screen.width/2 - 50, Screen.height/2 - 50, 100, 100),"LOADING...",loadingStyle);
			}
		}
	}
	


	public void FadeIn(float duration)
	{
		FadeInDuration = duration;
		alpha = 1;
		FadeInWithoutReset();
	}

	public void FadeOut(float duration)
	{
		FadeOutDuration = duration;
		alpha = 0;
		FadeOutWithoutReset();
	}

	
	public void FadeIn()
	{
		alpha = 1;
		FadeInWithoutReset();
	}
	
	public void FadeOut()
	{
		alpha = 0;
		FadeOutWithoutReset();
	}
	
	public void FadeOut(string sceneName)
	{
		nextScene = sceneName;
		indexScene = -1;
		alpha = 0;
		FadeOutWithoutReset();
	}
	
	public void FadeOut(int _indexScene)
	{
		indexScene = _indexScene;
		alpha = 0;
		
		FadeOutWithoutReset();
	}
	
	/// <summary>
	/// The WithoutReset variants keep the current alpha, so a fade continues from wherever the
	/// previous one stopped.
	/// </summary>
	public void FadeInWithoutReset()
	{
		allowFading = true;
		isFadeIn = true;
		isFading = true;
	}
	
	public void FadeOutWithoutReset()
	{
		allowFading = true;
		isFadeIn = false;
		isFading = true;
	}

	public void FadeOutWithoutReset(float duration)
	{
		FadeOutDuration = duration;
		allowFading = true;
		isFadeIn = false;
		isFading = true;
	}

	public void FadeInWithoutReset(float duration)
	{
		FadeInDuration = duration;
		allowFading = true;
		isFadeIn = true;
		isFading = true;
	}	
	
	public void StopFading()
	{
		isFading = false;
	}
	
	public void HideFade()
	{
		allowFading = false;
		isFading = false;
	}
}
