/*
 * Knockable prop that a "Player" collider shoves away. The first touch since the last enable plays
 * a sound, and every touch adds a force scaled by the car's clamped x speed. Enabling the object
 * restores its starting local pose and stops it, so props on recycled modules go back into place.
 */
using UnityEngine;

public class DestructibleItem : MonoBehaviour
{
    public int XForce;
    public int ZForce;

    public float minClamp;
    public float maxClamp;

    private int maxNumHits = 1;
    private int currNumHits;

    public AudioClip hitSound;

    private Vector3 initLocalPos;
    private Quaternion initLocalRot;

    private Rigidbody myRB;

    #region BUILT IN METHODS
    void Awake()
    {
        myRB = GetComponent<Rigidbody>();

        // This is captured in Awake, which runs before the first OnEnable, so Reset has a pose to
        // return to.
        initLocalPos = this.transform.localPosition;
        initLocalRot = this.transform.localRotation;
    }

    void Start()
    {

    }
    #endregion

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            //Sonido
            if (currNumHits < maxNumHits)
            {
                SingletonManager.Instance.audioManager.Play(hitSound, transform.position, false);
            }

            currNumHits++;

            // For example, velocity.x 20 clamped to [5,10] gives 10; with XForce 2 and ZForce 3
            // the push is (20,0,30) in front and (20,0,-30) behind.
            float clampedVelocity = Mathf.Clamp(SingletonManager.Instance.carController.myRB.velocity.x, minClamp, maxClamp);

            //Si estoy delante del colisionador
            if (this.transform.position.z > other.transform.position.z)
            {
                myRB.AddForce(new Vector3(clampedVelocity * XForce, 0, clampedVelocity * ZForce), ForceMode.Acceleration);
            }
            //Si estoy detrás del colisionador
            else if (this.transform.position.z <= other.transform.position.z)
            {
                myRB.AddForce(new Vector3(clampedVelocity * XForce, 0, (clampedVelocity * -ZForce)), ForceMode.Acceleration);
            }
        }
    }

    public void Reset()
    {
        currNumHits = 0;

        this.transform.localPosition = initLocalPos;
        this.transform.localRotation = initLocalRot;

        if (myRB != null)
        {
            myRB.velocity = Vector3.zero;
        }
    }

    private void OnEnable()
    {
        Reset();
    }
}
