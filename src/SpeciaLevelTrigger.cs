/*
 * Disables the assigned MegaLoftLayerSimple when a collider tagged "BodyCar" enters this trigger.
 */
using UnityEngine;

public class SpeciaLevelTrigger : MonoBehaviour {
    public MegaLoftLayerSimple layer;
    void Start()
    {

    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "BodyCar")
        {
            layer.enabled = false;    
        }
    }


}
