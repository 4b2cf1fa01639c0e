/*
 * Networked hopping crusher with synced rotation. On the owner, touching ground, a base, an animal
 * or another crusher starts a timer. When the timer reaches 20 the crusher turns to a random
 * heading, jumps, shows a random sign sprite and respawns high above the map if it has fallen
 * below y = -10.
 */
using UnityEngine;

public class aplastador : PhotonSyncedBehaviour
{
    float cntForChangeDire;
    bool fActivarCuenta;

    public Sprite cartel1, cartel2, cartel3, cartel4;

    private void Awake()
    {
        ShouldSyncRotation = true;

    }
    // Use this for initialization
    void Start()
    {

        // The integer Range gives 0 to 19, so the first jump comes 1 to 20 seconds after the first
        // contact.
        cntForChangeDire = Random.Range(0, 20);
        fActivarCuenta = false;
    }

    // Update is called once per frame
    protected override void OwnerUpdate()
    {
        if (fActivarCuenta)
        {
            cntForChangeDire += Time.deltaTime;
            if (cntForChangeDire >= 20)
            {
                fActivarCuenta = false;
                // Later starts are 1 to 9, so each following jump waits 11 to 19 seconds; the
                // timer pauses until the next contact sets fActivarCuenta again.
                cntForChangeDire = Random.Range(1, 10);
                ChangeDirection();
                ChangeFace();
            }
        }
    }
    protected override void OwnerTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("ground") || other.gameObject.CompareTag("base") || other.gameObject.CompareTag("puerco") || other.gameObject.CompareTag("gallina") || other.gameObject.CompareTag("aplastador"))
        {
            fActivarCuenta = true;
            ChangeFace();
        }
    }
    protected override void OwnerTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("ground"))
        {
            ChangeFace();
        }
    }
    private void ChangeFace()
    {
        // The integer Range excludes 5, so each of the four cases can be picked.
        switch (Random.Range(1, 5))
        {
            case 1: transform.Find("cartel").GetComponent<SpriteRenderer>().sprite = cartel1; break;
            case 2: transform.Find("cartel").GetComponent<SpriteRenderer>().sprite = cartel2; break;
            case 3: transform.Find("cartel").GetComponent<SpriteRenderer>().sprite = cartel3; break;
            case 4: transform.Find("cartel").GetComponent<SpriteRenderer>().sprite = cartel4; break;
        }
    }
    void CheckIfOut()
    {
        if (transform.position.y < -10)
        {
            transform.position = new Vector3(Random.Range(-40f, 40f), Random.Range(100f, 200f), Random.Range(-40f, 40f));
        }
    }
    void ChangeDirection()
    {
        transform.Rotate(new Vector3(0, Random.Range(0, 360), 0));

        // VelocityChange adds 10 along the new heading and 30 upward to the velocity, whatever the
        // mass.
        Vector3 force = transform.forward * 10f + new Vector3(0, 30, 0);
        gameObject.GetComponent<Rigidbody>().AddForce(force, ForceMode.VelocityChange);

        // The fall check runs only when a jump happens.
        CheckIfOut();
    }
}
