/*
 * Marks a level change as the car body passes. Entering shows the next-level label, plays a clip
 * and starts the particles, and leaving hides the label and stops them.
 */
using UnityEngine;

public class ModuleTrigger : MonoBehaviour
{
    public AudioClip enterTriggerClip;
    public ParticleSystem pSystem;

    void Start()
    {
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "BodyCar")
        {
            SingletonManager.Instance.guiController.EnableNextLevelLabel();
            SingletonManager.Instance.audioManager.Play(enterTriggerClip, Vector3.zero, false);
            pSystem.Play(true);
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.tag == "BodyCar")
        {
            SingletonManager.Instance.guiController.DisableNextLevelLabel();
            pSystem.Stop(true);
        }
    }
}
