using UnityEngine;

/// <summary>
/// NubeElectrica behaviour.
/// </summary>
public class nubeElectrica : PhotonSyncedBehaviour {
    public float cntForChangeDire; 

    private void Awake() {
        ShouldSyncRotation = true;  
    }

    private void Start() {
        // Integer Range excludes the top value, so the count starts at 1 to 14. The first turn
        // therefore comes after 6 to 19 seconds.
        cntForChangeDire = Random.Range(1, 15);
    }

    protected override void OwnerUpdate() { // update que cambia la dirección unas veces
        cntForChangeDire += Time.deltaTime; 

        if (cntForChangeDire >= 20) {
            ChangeDirection();  
            // Later resets pick 1 to 19, so the next turn comes 1 to 19 seconds later.
            cntForChangeDire = Random.Range(1, 20);
        }
    }

    private void CheckIfOut() { // si la nube está fuera de 180, lo llevamos de vuelta al medio
        // Checked only after a direction change, so the cloud can stay past ±180 until then. It
        // returns to a random x and z in -60..59 at height 38.
        if(transform.position.x > 180 || transform.position.x < -180 || transform.position.z > 180 || transform.position.z < -180) {
            transform.position = new Vector3(Random.Range(-60,60), 38, Random.Range(-60,60));
        }
    }

    private void ChangeDirection() { 
        // Values run from 1 to 5, and 5 applies no force.
        switch (Random.Range(1, 6)) { // cambia dirección random en uno de los 4 sentidos, y va en ese sentido
            case 1: // arriba
                Vector3 verticalForce = new Vector3(0, 0, 800);
                // A single AddForce per change. Between changes the cloud moves only on the motion
                // it already has.
                gameObject.GetComponent<Rigidbody>().AddForce(verticalForce);
                transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                break;
            case 2: // abajo
                Vector3 verticalForceNeg = new Vector3(0, 0, -800);
                gameObject.GetComponent<Rigidbody>().AddForce(verticalForceNeg);
                transform.rotation = Quaternion.Euler(0f, 180, 0f);
                break;
            case 3: // izquierda
                Vector3 horizontalForce = new Vector3(800, 0, 0);
                gameObject.GetComponent<Rigidbody>().AddForce(horizontalForce);
                transform.rotation = Quaternion.Euler(0f, 90, 0f);
                break;
            case 4: // derecha
                Vector3 horizontalForceNeg = new Vector3(-800, 0, 0);
                gameObject.GetComponent<Rigidbody>().AddForce(horizontalForceNeg);
                transform.rotation = Quaternion.Euler(0f, -90, 0f);
                break;
            case 5: // quieto
                break;
        }
        CheckIfOut();
    }
}
