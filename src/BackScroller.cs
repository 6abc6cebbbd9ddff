/*
 * Shifts this object 0.1 units left every frame that the car's rightward velocity exceeds 0.5.
 */
using UnityEngine;

public class BackScroller : MonoBehaviour 
{
	void Update ()
	{
        if (SingletonManager.Instance.carController.myRB.velocity.x > 0.5f)
        {
            transform.position = new Vector3(transform.position.x - 0.1f, transform.position.y, transform.position.z);
        }
	}
}
