/*
 * Spawns three randomly chosen food prefabs around the spawner's position per CreateFood call,
 * picking each from 42 inspector slots through a switch over a random index. The copies come from
 * Unity's Instantiate, so they exist only on the client that runs the call, not through the Photon
 * network. Start spawns nothing and only writes an error to the log. DestroyThisYield removes this
 * spawner's own game object after a delay once it is started as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class foodSpawner : MonoBehaviour {
/// <summary>
/// Slots prefabFood1 to prefabFood42 are each read only by the switch case with the same number.
/// Each must be assigned, since Instantiate throws an ArgumentException when given a null object,
/// which ends that CreateFood call before its remaining items.
/// </summary>
public Transform prefabFood1;
public Transform prefabFood2;
public Transform prefabFood3;
public Transform prefabFood4;
public Transform prefabFood5;
public Transform prefabFood6;
public Transform prefabFood7;
public Transform prefabFood8;
public Transform prefabFood9;
public Transform prefabFood10;
public Transform prefabFood11;
public Transform prefabFood12;
public Transform prefabFood13;
public Transform prefabFood14;
public Transform prefabFood15;
public Transform prefabFood16;
public Transform prefabFood17;
public Transform prefabFood18;
public Transform prefabFood19;
public Transform prefabFood20;
/// <summary>
/// Each slot has equal weight, so putting one prefab into two slots doubles its chance of being
/// picked.
/// </summary>
public Transform prefabFood21;
public Transform prefabFood22;
public Transform prefabFood23;
public Transform prefabFood24;
public Transform prefabFood25;
public Transform prefabFood26;
public Transform prefabFood27;
public Transform prefabFood28;
public Transform prefabFood29;
public Transform prefabFood30;
public Transform prefabFood31;
public Transform prefabFood32;
public Transform prefabFood33;
public Transform prefabFood34;
public Transform prefabFood35;
public Transform prefabFood36;
public Transform prefabFood37;
public Transform prefabFood38;
public Transform prefabFood39;
public Transform prefabFood40;
public Transform prefabFood41;
/// <summary>
/// This is the last slot. The switch bound of 43 must change with the slot count, or added slots
/// are never picked.
/// </summary>
public Transform prefabFood42;

	/// <summary>
	/// Unity calls Start once, when the object is first enabled.
	/// </summary>
	void Start () {

		// This only reports. The spawner stays alive and creates no food here.
		Debug.LogError("Deprecated. Just spawn food. See the (main)Player script Die function");
	}
	
		/// <summary>
		/// Spawning and removal are separate: CreateFood never destroys the spawner.
		/// </summary>
		void CreateFood () {
		// There are three independent draws per call, so the same slot can come up more than once
		// and give duplicate items.
		for (int i=0; i < 3; i++){
		// The int overload of Random.Range excludes its upper bound, so values run from 1 to 42,
		// one per case, each with a 1 in 42 chance. That is why no default case exists.
		switch (Random.Range(1, 43)) {
    		case 1:
    		// The offset is subtracted. With the spawner at x 10 and a draw of -2, the item lands
    		// at x 12, so x and z each vary by up to 3 either way. The y value is kept and the
    		// rotation copies the spawner's. Two separate draws make the spread a square, not a
    		// circle.
    		Instantiate(prefabFood1, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
        	break;
     		case 2:
     		Instantiate(prefabFood2, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
     		break;
			case 3:
			Instantiate(prefabFood3, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
     		case 4:
     		Instantiate(prefabFood4, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
     		break;
			case 5:
			Instantiate(prefabFood5, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
     		case 6:
     		Instantiate(prefabFood6, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
     		break;
			case 7:
			Instantiate(prefabFood7, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
         	case 8:
         	Instantiate(prefabFood8, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
         	break;
			case 9:
			Instantiate(prefabFood9, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
         	case 10:
         	// Instantiate's return value is dropped in every case, so CreateFood keeps no
         	// reference to the food it spawns and cannot move or remove it later.
         	Instantiate(prefabFood10, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
         	break;
			case 11:
			Instantiate(prefabFood11, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
         	case 12:
         	Instantiate(prefabFood12, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
         	break;
			case 13:
			Instantiate(prefabFood13, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
         	case 14:
         	Instantiate(prefabFood14, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
         	break;
			case 15:
			Instantiate(prefabFood15, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
         	case 16:
         	Instantiate(prefabFood16, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
         	break;
			case 17:
			Instantiate(prefabFood17, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
         	case 18:
         	Instantiate(prefabFood18, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
         	break;
			case 19:
			Instantiate(prefabFood19, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
         	case 20:
         	// Only x and z move, and every item starts at the spawner's height. The three items
         	// from one call start at most 6 units apart on each axis.
         	Instantiate(prefabFood20, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
         	break;
			case 21:
			Instantiate(prefabFood21, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
         	case 22:
         	Instantiate(prefabFood22, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
         	break;
			case 23:
			Instantiate(prefabFood23, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
         	case 24:
         	Instantiate(prefabFood24, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
         	break;
			case 25:
			Instantiate(prefabFood25, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
         	case 26:
         	Instantiate(prefabFood26, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
         	break;
			case 27:
			Instantiate(prefabFood27, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
         	case 28:
         	Instantiate(prefabFood28, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
         	break;
			case 29:
			Instantiate(prefabFood29, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
         	case 30:
         	// Every case evaluates its own pair of Random.Range calls, so a new case must repeat
         	// both to keep the same spread of 3 units either way.
         	Instantiate(prefabFood30, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
         	break;
			case 31:
			Instantiate(prefabFood31, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
         	case 32:
         	Instantiate(prefabFood32, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
         	break;
			case 33:
			Instantiate(prefabFood33, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
         	case 34:
         	Instantiate(prefabFood34, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
         	break;
			case 35:
			Instantiate(prefabFood35, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
         	case 36:
         	Instantiate(prefabFood36, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
         	break;
			case 37:
			Instantiate(prefabFood37, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
         	case 38:
         	Instantiate(prefabFood38, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
         	break;
			case 39:
			Instantiate(prefabFood39, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
         	case 40:
         	Instantiate(prefabFood40, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
         	break;
			case 41:
			Instantiate(prefabFood41, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
			case 42:
			// Case 42 pairs with the exclusive bound of 43, so a draw of 43 cannot occur.
			Instantiate(prefabFood42, new Vector3(transform.position.x - Random.Range(-3f,3f),transform.position.y, transform.position.z - Random.Range(-3f,3f)), transform.rotation);
			break;
		}
		}
		}
		
		
		
	/// <summary>
	/// Waits waitTime seconds of scaled game time, since WaitForSeconds follows Time.timeScale. The
	/// coroutine stops early if the object is disabled or destroyed first.
	/// </summary>
	IEnumerator DestroyThisYield(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		// Destroy takes effect at the end of the current frame and removes only this client's
		// copy, not a networked instance.
		Destroy(gameObject);
	}
	
}
