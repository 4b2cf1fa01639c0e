/*
 * Makes an object wander inside a box around its parent origin, with the steering done on the
 * owning client. OwnerUpdate counts time up from a random start. Each time the count reaches 5 it
 * rotates randomly, pushes the body forward at speed 6, checks the bounds, and then restarts the
 * count. CheckIfOut keeps local x and z within ±radius (20) and y between radius/3 (about 6.67)
 * and radius.
 */
using UnityEngine;

public class goldenBurgerPermanent : PhotonSyncedBehaviour
{
    private float cntForChangeDire = 0.0f;
    private float radius = 20f;
    private float speed = 6f;

    private void Start()
    {
        // Integer Random.Range gives a value from 0 to 4, so the first turn comes after 1 to 5
        // seconds.
        this.cntForChangeDire = Random.Range(0, 5);
    }

    protected override void OwnerUpdate()
    {
        this.cntForChangeDire += Time.deltaTime;
        // Because the count restarts at a random value from 0 to 4, the turns come at irregular 1
        // to 5 second intervals.
        if (this.cntForChangeDire < 5.0)
            return;
        this.ChangeDirection();
        this.cntForChangeDire = Random.Range(0, 5);
    }

    /// <summary>
    /// Each axis is tested separately. An out-of-range axis clears the velocity, resets the local
    /// rotation and pushes back toward the inside. For example, a local x of 25 is greater than 20,
    /// so the body gets a velocity change of -right times 6.
    /// </summary>
    private void CheckIfOut()
    {
        if (this.transform.localPosition.x > this.radius)
        {
            this.GetComponent<Rigidbody>().velocity = Vector3.zero;
            this.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            this.GetComponent<Rigidbody>().AddForce(-this.transform.right * this.speed, ForceMode.VelocityChange);
        }
        else if (this.transform.localPosition.x < -this.radius)
        {
            this.GetComponent<Rigidbody>().velocity = Vector3.zero;
            this.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            this.GetComponent<Rigidbody>().AddForce(this.transform.right * this.speed, ForceMode.VelocityChange);
        }
        if (this.transform.localPosition.z > this.radius)
        {
            this.GetComponent<Rigidbody>().velocity = Vector3.zero;
            this.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            this.GetComponent<Rigidbody>().AddForce(-this.transform.forward * this.speed, ForceMode.VelocityChange);
        }
        else if (this.transform.localPosition.z < -this.radius)
        {
            this.GetComponent<Rigidbody>().velocity = Vector3.zero;
            this.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            this.GetComponent<Rigidbody>().AddForce(this.transform.forward * this.speed, ForceMode.VelocityChange);
        }
        if (this.transform.localPosition.y > this.radius)
        {
            this.GetComponent<Rigidbody>().velocity = Vector3.zero;
            this.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            this.GetComponent<Rigidbody>().AddForce(-this.transform.up * this.speed, ForceMode.VelocityChange);
        }
        else if (this.transform.localPosition.y < this.radius / 3.0)
        {
            this.GetComponent<Rigidbody>().velocity = Vector3.zero;
            this.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            this.GetComponent<Rigidbody>().AddForce(this.transform.up * this.speed, ForceMode.VelocityChange);
        }
    }

    private void ChangeDirection()
    {
        this.transform.Rotate(new Vector3(Random.Range(0, 360), Random.Range(0, 360), 0.0f));
        this.GetComponent<Rigidbody>().AddForce(this.transform.forward * this.speed, ForceMode.VelocityChange);
        // Runs after the random push, so an object that has drifted out of bounds is redirected
        // inward on the same turn.
        this.CheckIfOut();
    }
}
