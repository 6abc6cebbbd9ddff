/*
 * Base for collectables such as coins, fuel and nitro. Subclasses check the collider and call
 * OnTriggerEnter, which plays the sound, hides the item, runs its particle and deactivates the
 * object after a delay. Enabling the object shows it again, so pooled modules can reuse it.
 */
using UnityEngine;

public class PickableItem : MonoBehaviour
{
    //Halo
    public bool useHalo;
    private Transform halo;

    //Particula
    public ParticleSystem particle;
    public float particleDuration;

    //Sonido
    public AudioClip soundClip;
    public float soundVolume = 1f;
    /// <summary>
    /// It is protected so Coin can raise the pitch before calling the base trigger.
    /// </summary>
    protected float soundPitch = 1f;

    #region BUILT IN METHODS
    protected virtual void Start()
    {
        if(useHalo)
        {
            foreach (Transform child in transform)
            {
                if(child.name == "Halo")
                {
                    halo = child;
                    break;
                }
            }
        }

        if(particle != null)
        {
            particleDuration = particle.duration;
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        //Sonido
        if (soundClip)
        {
            Camera cam = Camera.main;
            SingletonManager.Instance.audioManager.Play(soundClip, cam.transform.position, soundVolume, soundPitch, false);
        }

        //Ocultando
        GetComponent<Renderer>().enabled = false;
        // Turning the collider off at once stops repeat triggers during the delay before
        // deactivation.
        GetComponent<Collider>().enabled = false;

        //Partícula
        if (particle != null)
        {
            particle.Play();
            Invoke("DisableObject", particle.duration);
        }
        else
        {
            Invoke("DisableObject", .5f);
        }

        //Oculto el halo
        if (useHalo)
        {
            halo.GetComponent<Renderer>().enabled = false;
        }
    }

    void DisableObject()
    {
        gameObject.SetActive(false);
        if (useHalo)
        {
            // The halo renderer is restored here so the item shows it again when reenabled.
            halo.GetComponent<Renderer>().enabled = true;
        }
    }

    void OnEnable()
    {
        GetComponent<Renderer>().enabled = true;
        GetComponent<Collider>().enabled = true;
    }
    #endregion
}
