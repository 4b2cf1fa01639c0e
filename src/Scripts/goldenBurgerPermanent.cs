using UnityEngine;

public class goldenBurgerPermanent : PhotonSyncedBehaviour
{
    private float cntForChangeDire = 0.0f;
    private float radius = 20f;
    private float speed = 6f;

    private void Start()
    {
        this.cntForChangeDire = (float) Random.Range(0, 5);
    }

    protected override void OwnerUpdate()
    {
        this.cntForChangeDire += Time.deltaTime;
        if ((double) this.cntForChangeDire < 5.0)
            return;
        this.ChangeDirection();
        this.cntForChangeDire = (float) Random.Range(0, 5);
    }

    private void CheckIfOut()
    {
        if ((double) this.transform.localPosition.x > (double) this.radius)
        {
            this.GetComponent<Rigidbody>().velocity = Vector3.zero;
            this.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            this.GetComponent<Rigidbody>().AddForce(-this.transform.right * this.speed, ForceMode.VelocityChange);
        }
        else if ((double) this.transform.localPosition.x < -(double) this.radius)
        {
            this.GetComponent<Rigidbody>().velocity = Vector3.zero;
            this.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            this.GetComponent<Rigidbody>().AddForce(this.transform.right * this.speed, ForceMode.VelocityChange);
        }
        if ((double) this.transform.localPosition.z > (double) this.radius)
        {
            this.GetComponent<Rigidbody>().velocity = Vector3.zero;
            this.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            this.GetComponent<Rigidbody>().AddForce(-this.transform.forward * this.speed, ForceMode.VelocityChange);
        }
        else if ((double) this.transform.localPosition.z < -(double) this.radius)
        {
            this.GetComponent<Rigidbody>().velocity = Vector3.zero;
            this.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            this.GetComponent<Rigidbody>().AddForce(this.transform.forward * this.speed, ForceMode.VelocityChange);
        }
        if ((double) this.transform.localPosition.y > (double) this.radius)
        {
            this.GetComponent<Rigidbody>().velocity = Vector3.zero;
            this.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            this.GetComponent<Rigidbody>().AddForce(-this.transform.up * this.speed, ForceMode.VelocityChange);
        }
        else if ((double) this.transform.localPosition.y < (double) this.radius / 3.0)
        {
            this.GetComponent<Rigidbody>().velocity = Vector3.zero;
            this.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            this.GetComponent<Rigidbody>().AddForce(this.transform.up * this.speed, ForceMode.VelocityChange);
        }
    }

    private void ChangeDirection()
    {
        this.transform.Rotate(new Vector3((float) Random.Range(0, 360), (float) Random.Range(0, 360), 0.0f));
        this.GetComponent<Rigidbody>().AddForce(this.transform.forward * this.speed, ForceMode.VelocityChange);
        this.CheckIfOut();
    }
}
