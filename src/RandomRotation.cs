/*
 * Randomly switches the object between turning in place and standing still, and animates the
 * wheels and smoke to match. ChangeRotation picks a rate, toggles the smoke and schedules itself
 * again. Update applies the turn, steers the front wheels, and spins the rear wheels only while
 * turning.
 */
using UnityEngine;

public class RandomRotation : MonoBehaviour {

    public ParticleSystem wheelSmokeLeft;
    public ParticleSystem wheelSmokeRight;
    public Transform[] frontWheels;
    public Transform[] rearWheels;
    public int rotationDegreesPerSecond = 90;
    private float rotation;

	// Use this for initialization
	void Start () {
        ChangeRotation();
    }
	
	// Update is called once per frame
	void Update ()
    {
        transform.Rotate(new Vector3(0f, rotation * Time.deltaTime, 0f));

        RotateFrontWheels();
        if (rotation != 0f)
        {
            RotateRearWheels();
        }
	}

    void ChangeRotation()
    {
        // Integer Random.Range excludes its upper bound, so the factor is -1 or 0; with the
        // default of 90, rotation is -90 or 0.
        rotation = Random.Range(-1,1) * rotationDegreesPerSecond;
        ActivateSmokeEmissionIfNeeded();
        // Integer division: 360 / 90 reschedules every 4 seconds, one full turn at that rate. The
        // rate must be nonzero.
        Invoke("ChangeRotation", 360 / Mathf.Abs(rotationDegreesPerSecond));
    }

    void ActivateSmokeEmissionIfNeeded()
    {
        if (wheelSmokeLeft)
            wheelSmokeLeft.enableEmission = (rotation != 0f);
        if (wheelSmokeRight)
            wheelSmokeRight.enableEmission = (rotation != 0f);
    }

    void RotateFrontWheels()
    {
        foreach (Transform wheel in frontWheels)
        {
            // While turning, each wheel steers toward 30 degrees; when stopped, it steers back
            // toward 0, both at 30 degrees per second.
            if ((rotation != 0f) && (Mathf.DeltaAngle(0f, wheel.localRotation.eulerAngles.y) < 30f))
            {
                wheel.Rotate(new Vector3(0f, 30f * Time.deltaTime, 0f));
            }

            if ((rotation == 0f) && (Mathf.DeltaAngle(0f, wheel.localRotation.eulerAngles.y) > 0f))
            {
                wheel.Rotate(new Vector3(0f, -30f * Time.deltaTime, 0f));
            }

        }
    }

    void RotateRearWheels()
    {
        foreach (Transform wheel in rearWheels)
        {
            wheel.Rotate(new Vector3(360f * Time.deltaTime, 0, 0));
        }
    }
}
