/*
 * Each trigger collider on the car reports enemy contact to the health controller with its own
 * side, plays its hit particles and spawns the ragdoll once. After a hit it ignores enemies until
 * timeBetweenHits seconds pass, when Update lets it take damage again.
 */
using UnityEngine;

public class CollisionDetection : MonoBehaviour {

	public enum Colliders { Front, Back, Top}
	public Colliders thisCollider;
	public ParticleSystem hitParticleSystem;
    [Range(0f, 10f)] public float timeBetweenHits;
    float timeWhenHit;
    bool canReceiveDamage = true;

    void Update()
    {
        if (!canReceiveDamage)
        {
            if(Time.timeSinceLevelLoad > timeWhenHit + timeBetweenHits)
            {
                canReceiveDamage = true;
            }
        }
    }

    # region Colisión con los enemigos (cuando le pegan y cuando pega)
    void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Enemy" && canReceiveDamage) 
		{
            // The hit time uses timeSinceLevelLoad, the same clock Update compares against.
            timeWhenHit = Time.timeSinceLevelLoad;
            canReceiveDamage = false;

			SingletonManager.Instance.healthController.ReceiveDamage(thisCollider);
            SingletonManager.Instance.particleSystemController.PlayHitParticleSystem(hitParticleSystem);
            if (!SingletonManager.Instance.carController.ragdollIsOn)
            {
                SingletonManager.Instance.carController.ActiveRagdoll();
            }
		}
	}
	#endregion
}
