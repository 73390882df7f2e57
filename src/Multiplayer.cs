/*
 * Runs one head-to-head race between the player's car and an AI car. Start reads the saved level
 * and car indices, shows the matching level, waypoints and player car, and places both cars on
 * their start points. Update then runs a countdown that activates the AI car and the HUD, and it
 * reacts to static finish and fail flags that other code sets. Complete and Fail show the end
 * panels, and the public methods handle the pause, retry and next-level actions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Multiplayer : MonoBehaviour
{
	public GameObject[] Ai;
	public GameObject[] Player;
	public GameObject[] levels;
	private int currentlevel;
	private int currentcar;
	public GameObject[] waypoints;
	public GameObject[] start;
	public GameObject[] AiStart;
	public GameObject[] ComCamPos;
	public GameObject completepanel;
	public GameObject failpanel;
	public GameObject pausepanel;
	public GameObject _maincamera;
	public GameObject Hud;
	public static bool multiplayer;
	/// <summary>
	/// Static flags that other code sets. Update reacts to each one once and then clears it.
	/// </summary>
	public static bool ismulticomplete;
	public static bool ismultifail;
	public static  bool AiReached;
	public static bool PlayerReached;
	public Text CounterText;
	public static bool HaveMultiplayerLevel; 
	public ParticleSystem sparks;
	/// <summary>
	/// Countdown in seconds. It starts at 4, so the display reads 3, 2, 1 and then Go.
	/// </summary>
	private float counter;
	private bool playerreach;

    void Awake()
    {
        multiplayer = true;
    }

    void Start()
    {
		currentlevel = PlayerPrefs.GetInt("multilevel");
		currentcar = PlayerPrefs.GetInt("car");
		Player[PlayerPrefs.GetInt("car")].SetActive(true);
		waypoints[currentlevel].SetActive(true);
		levels[currentlevel].SetActive(true);
		allpos();
		AiReached = false;
		PlayerReached = false;
		counter = 4;
		Hud.SetActive(false);
		sparks.Stop();
    }

	private void EnableCar()
	{
		// The AI car is chosen by the same index as the player's car.
		Ai[currentcar].SetActive(true);
	}

	
	private void allpos()
	{
		Player[PlayerPrefs.GetInt("car")].transform.position = start[currentlevel].transform.position;
		Player[PlayerPrefs.GetInt("car")].transform.rotation = start[currentlevel].transform.rotation;
		
		
		Ai[currentcar].transform.position = AiStart[currentlevel].transform.position;
		Ai[currentcar].transform.rotation = AiStart[currentlevel].transform.rotation;
	}

	private void DisableText()
	{
		CounterText.enabled = false;
		Hud.SetActive(true);
		EnableCar();
	}
	

    void Update()
    {
		    counter -= Time.deltaTime;
	
	 // Casting truncates, so 3.7 shows "3" and 1.2 shows "1".
	 if (counter > 1)
	 {
		CounterText.text = "" + (int) counter;
	 }

	
	// Setting counter to 0 afterwards keeps the value out of this range from then on, so
	// DisableText is scheduled only once.
	if (counter <= 1 && counter > 0)
	{
		CounterText.text = "Go";
		Invoke("DisableText", 1);
		counter = 0;
	}
	
	if ( counter < -1){
		CounterText.enabled = false;
	}
		
		
	if(ismulticomplete)
	{
		Complete();
		ismulticomplete = false;
	}

	if(ismultifail)
	{
		Fail();
		ismultifail = false;
    }
	
	// Objects on layer 8 pass through each other. This runs every frame.
	Physics.IgnoreLayerCollision(8,8);
	
	
	if(AiReached == true) {
		 Ai[currentcar].GetComponent<RCC_CarControllerV3>().handbrakeInput = 0.1f;

           // The plain assignment replaces every earlier constraint before the |= lines add more.
           Ai[currentcar].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX;
                Ai[currentcar].GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotationZ;
                Ai[currentcar].GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezePositionZ;
	}
	
	// Complete sets this field, so the player's car is held only after a finish.
	if(playerreach == true) {
		
		 Player[PlayerPrefs.GetInt("car")].GetComponent<RCC_CarControllerV3>().handbrakeInput = 0.1f;
		 Player[PlayerPrefs.GetInt("car")].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
                Player[PlayerPrefs.GetInt("car")].GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezePositionY;
                Player[PlayerPrefs.GetInt("car")].GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotationX;
                Player[PlayerPrefs.GetInt("car")].GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotationZ;
                
	}
	
	}

    void Complete()
    {
        completepanel.SetActive(true);
        // Unlocks the next level, so finishing level 0 stores 1 under "multilevel1".
        PlayerPrefs.SetInt("multilevel" + (currentlevel + 1), 1);
        Hud.SetActive(false);
		// Clearing the car target lets the camera be placed at the level's finish viewpoint.
		_maincamera.GetComponent<RCC_Camera>().playerCar =null;
		_maincamera.transform.position = ComCamPos[currentlevel].transform.position;
		_maincamera.transform.rotation = ComCamPos[currentlevel].transform.rotation; 
		sparks.Play();
		playerreach = true;
		
    }

    void Fail()
    {
		Hud.SetActive(false);
        failpanel.SetActive(true);
		Ai[currentcar].GetComponent<RCC_CarControllerV3>().handbrakeInput = 0.1f;
    }

    public void Next()
    {
        // Advances the saved level index before the main menu loads.
        PlayerPrefs.SetInt("multilevel", PlayerPrefs.GetInt("multilevel") + 1);
        HaveMultiplayerLevel = true;
		SceneManager.LoadScene ("MainMenu");
    }

    public void Retry()
    {
		Application.LoadLevel (Application.loadedLevel);
    }

    public void Pause()
    {
        pausepanel.SetActive(true);
		// Slows the game almost to a stop rather than freezing it.
		Time.timeScale = 0.001f;
    }

    public void Resume()
    {
        pausepanel.SetActive(false);
		Time.timeScale = 1;
    }
	
	/// <summary>
	/// Only hides the pause panel and restores normal time. It does not load a scene.
	/// </summary>
	public void Home()
    {
        pausepanel.SetActive(false);
		Time.timeScale = 1;
    }
	
	
}
