/*
 * Swings the object about its Y axis around its starting rotation: Sin(elapsed time × Frequency) ×
 * Angle / 2, so an Angle of 90 swings it ±45 degrees.
 */
using UnityEngine;

public class OscillateInAxis : MonoBehaviour {

    Quaternion OriginalRotation;
    float initTime;
    public float Frequency = 1;
    public float Angle = 90;

    // Use this for initialization
    void Start()
    {
        OriginalRotation = transform.rotation;
        initTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        transform.rotation = Quaternion.Euler(OriginalRotation.eulerAngles.x, OriginalRotation.eulerAngles.y + Mathf.Sin((Time.time - initTime)*Frequency) * Angle / 2, OriginalRotation.eulerAngles.z);
    }
}
