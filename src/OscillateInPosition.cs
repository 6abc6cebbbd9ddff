/*
 * Bobs the object up and down about its starting position: the Y offset is Sin(elapsed ×
 * Frequency) × Amplitude / 2, so Amplitude 10 moves it between −5 and +5.
 */
using UnityEngine;

public class OscillateInPosition : MonoBehaviour {

    Vector3 OriginalPosition;
    float initTime;
    public float Frequency = 1;
    public float Amplitude = 10;

    // Use this for initialization
    void Start()
    {
        OriginalPosition = transform.position;
        initTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(OriginalPosition.x, OriginalPosition.y + Mathf.Sin((Time.time - initTime) * Frequency) * Amplitude / 2, OriginalPosition.z);
    }
}
