using UnityEngine;

/// <summary>
/// Raises the coin pitch with each quick pickup, up to a limit, and resets it after timeAfterPick
/// seconds with no pickup.
/// </summary>
public class PitchCoinController : MonoBehaviour {

    public float initPitchValue = .75f;
    public float maxPitchValue = 1.5f;
    public float pitchIncrement = .1f;

    public float timeAfterPick = 1;

    float currPitchValue;
    float timeWhenPick;

	// Use this for initialization
	void Start ()
    {
        // Kept across scene loads, so the streak pitch carries over.
        DontDestroyOnLoad(this);
        currPitchValue = initPitchValue;
	}

    void Update()
    {
        if(currPitchValue > initPitchValue)
        {
            if(Time.time - timeWhenPick > timeAfterPick)
                currPitchValue = initPitchValue;
        }
    }

    //Método para incrementar el valor del coeficiente de pitch del audio
    public float IncreasePitch()
    {
        timeWhenPick = Time.time;
        //Si el pitch está por debajo del valor máximo
        if(currPitchValue < maxPitchValue)
        {
            //Incremento el pitch
            currPitchValue += pitchIncrement;
        }
        return currPitchValue;
    }
}
