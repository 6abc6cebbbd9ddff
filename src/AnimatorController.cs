/*
 * Caches the Animator that RequireComponent guarantees on this object, fetched once in Awake; Idle
 * does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimatorController : MonoBehaviour {

    private Animator vehicleAnimator;
    
    // Use this for initialization
    void Awake () {
        Init();
    }

    void Init()
    {
        vehicleAnimator = GetComponent<Animator>();
    }

    public void Idle()
    {

    }
}
