/*
 * Sets up the shared scene once the Photon connection is ready: Update polls until then and calls
 * Initialize exactly once, guarded by localRoomInitialized. Initialize spawns local decorations if
 * none exist yet, ensures the player has a saved random ID, and, only on the master client, hides
 * the sun and moon sprites and spawns networked scene objects. A static Instance exposes the food
 * sprite array, and CreateCowTL spawns a networked object after a delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class mainGame : Photon.MonoBehaviour
{
    public Transform prefabPlayer;
    public Transform prefabPuerco;
    public Transform prefabBombita;
    public Transform prefabGrass;
    public Transform prefabMariposa;
    public Transform prefabPurck;

    public Sprite[] foodSprites;
    /// <summary>
    /// Both accessors go through the static Instance, so they fail until Awake has run; GetSprite
    /// expects an index from 0 to NumFoodSprites - 1.
    /// </summary>
    public static int NumFoodSprites { get { return Instance.foodSprites.Length; } }
    public static Sprite GetSprite(int spriteIndex) { return Instance.foodSprites[spriteIndex]; }

    static mainGame Instance;
    /// <summary>
    /// Keeps the master-only sound from playing more than once per instance.
    /// </summary>
    bool playedYoloSound;
    public bool localRoomInitialized;

    void Awake()
    {
        Instance = this;
    }

    public static mainGame Get()
    {
        return Instance;
    }

    void Update()
    {
        if (!PhotonNetwork.connectedAndReady)
        {
            return;
        }

        if (!localRoomInitialized)
        {
            Initialize();
        }
    }

    void Initialize()
    {
        Debug.Log("mainGame.Initialize");
        Debug.Log("On initialize offlinemode is= " + PhotonNetwork.offlineMode);
        // The flag is set first, so Update never calls Initialize again, even if later steps
        // return early.
        localRoomInitialized = true;

        // Unity names instantiated copies with a "(Clone)" suffix, so finding one means this group
        // was already spawned and is not duplicated.
        if (GameObject.Find("purck(Clone)") == null)
        {

            for (int z = 0; z < 5; z++)
            {
                Instantiate(prefabPurck, new Vector3(Random.Range(-50f, 50f), UnityEngine.Random.Range(6f, 45f), Random.Range(-50f, 50f)), Quaternion.Euler(0, Random.Range(0, 360), 0));
            }

        }

        if (GameObject.Find("mariposa(Clone)") == null)
        {

            for (int z = 0; z < 5; z++)
            {
                Instantiate(prefabMariposa, new Vector3(Random.Range(-50f, 50f), UnityEngine.Random.Range(3f, 10f), Random.Range(-50f, 50f)), Quaternion.Euler(0, Random.Range(0, 360), 0));
            }

        }

        if (GameObject.Find("grassSolo(Clone)") == null)
        {

            for (int z = 0; z < 80; z++)
            {
                // 80 tufts are scattered over a square from -130 to 130 on x and z, all at height
                // 0.
                Instantiate(prefabGrass, new Vector3(Random.Range(-130f, 130f), 0, Random.Range(-130f, 130f)), transform.rotation);
            }

        }

        Debug.Log("Your nickname: " + PlayerPrefs.GetString("myName"));

        // An empty stored ID (a missing key reads as empty) triggers creating one; either way the
        // ID is shown in IDText.
        if (PlayerPrefs.GetString("myID") == string.Empty)
        {
            Debug.Log("There is no ID, Creating new user ID... ");
            CreateUserID();
        }
        else
        {
            Debug.Log("You already have an user ID: " + PlayerPrefs.GetString("myID"));
            GameObject.Find("IDText").GetComponent<Text>().text = PlayerPrefs.GetString("myID");
        }

        // Only the master client spawns the networked scene objects; other clients return here and
        // receive them through Photon.
        if (!PhotonNetwork.isMasterClient)
        {
            Debug.Log("Im NOT the MasterClient!");
            return;
        }
        else
        {
            Debug.Log("Im the MasterClient!");

            GameObject.Find("moon").GetComponent<SpriteRenderer>().enabled = false;
            GameObject.Find("sun").GetComponent<SpriteRenderer>().enabled = false;
            GameObject.Find("sunGafas").GetComponent<SpriteRenderer>().enabled = false;

            for (int x = 0; x < 34; x++)
            {

                // 34 scene objects are spawned through the network, so every client in the room
                // sees them.
                PhotonNetwork.InstantiateSceneObject("playerAnimado", new Vector3(Random.Range(-80f, 80f), UnityEngine.Random.Range(5f, 10f), Random.Range(-80f, 80f)), transform.rotation, 0, null);

            }

            if (!playedYoloSound)
            {
                GameObject.Find("yoloSound").GetComponent<AudioSource>().Play();
                playedYoloSound = true;
            }


        }
    }

    public void ExitGame()
    {
        Application.Quit();
    }


    /// <summary>
    /// Builds a 10-character ID, each character picked from the 36 letters and digits, and saves it
    /// in PlayerPrefs.
    /// </summary>
    public void CreateUserID()
    {
        string alfabeto = "abcdefghijklmnopqrstuvwxyz0123456789";
        string cadenaAleatoria = "";
        for (int i = 0; i < 10; i++)
            cadenaAleatoria += alfabeto[Random.Range(0, alfabeto.Length)];

        PlayerPrefs.SetString("myID", cadenaAleatoria);
        GameObject.Find("IDText").GetComponent<Text>().text = cadenaAleatoria;
        Debug.Log("My new user ID: " + cadenaAleatoria);
    }

    public void CreateCowTL()
    {
        StartCoroutine(CreateCowTLyield());
    }

    public IEnumerator  CreateCowTLyield()
    {
        yield return new WaitForSeconds(15);
        // Mastership is checked after the 15-second wait, so the object is only spawned if this
        // client is still master then; integer Random.Range gives x and z from -50 to 49.
        if (PhotonNetwork.isMasterClient)
        {

            PhotonNetwork.InstantiateSceneObject("vacaTL", new Vector3(Random.Range(-50, 50), 30, Random.Range(-50, 50)), transform.rotation, 0, null);

        }
    }
}
