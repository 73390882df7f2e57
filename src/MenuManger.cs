/*
 * Drives a menu screen by toggling the main menu, settings, quit and car-selection panels from
 * button-name strings, and records the chosen steering mode both in PlayerPrefs under "con" and on
 * a shared RCC_Settings object. Start resets time scale and sets which panels begin visible; after
 * that, MenuBtn does all the work.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManger : MonoBehaviour
{
    [SerializeField]
    private GameObject setingpanel,quitpnael,menu,Carselecton;

    public RCC_Settings seting;
    // Start is called before the first frame update
    void Start()
    {
       // Resets time scale to 1 so the menu runs at normal speed even if earlier code changed it.
       Time.timeScale = 1;
        // When either the single-player or the multiplayer flag is set, the main menu starts
        // hidden.
        if (GameController.haveSinglePlayerLevel)
        {
            menu.SetActive(false);
            setingpanel.SetActive(false);
        }
        if(Multiplayer.HaveMultiplayerLevel)
        {
            menu.SetActive(false);
            setingpanel.SetActive(false);
        }
      
      
           // The settings panel is hidden on every start, whatever the flags say.
           setingpanel.SetActive(false);
     
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Each if is tested in turn against an exact, case-sensitive name, so "Seting" matches but
    /// "seting" does nothing, and an unknown name changes nothing.
    /// </summary>
    public void MenuBtn(string btnname)
    {
        if (btnname == "play" )
        {
           
            Carselecton.SetActive(true);
            menu.SetActive(false);
        }
        if (btnname == "Seting")
        {

            setingpanel.SetActive(true);
            menu.SetActive(false);
        }
        if (btnname == "closeset")
        {

            setingpanel.SetActive(false);
            menu.SetActive(true);
        }

        if (btnname == "more")
        {

            Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
        }
        if (btnname == "rate")
        {
            Application.OpenURL("");
        }
        if (btnname == "quit")
        {

            quitpnael.SetActive(true);
            menu.SetActive(false);

        }
        if (btnname == "yes")
        {
            // Application.Quit has no effect inside the Unity editor.
            Application.Quit();
        }
        if (btnname == "no")
        {
            quitpnael.SetActive(false);
            menu.SetActive(true);
        }
        if (btnname == "Back")
        {
            setingpanel.SetActive(false);
            menu.SetActive(true);
        }
       

        // The "con" value is 0 for on-screen UI, 1 for steering wheel and 2 for accelerometer, and
        // in each of these cases at most one of the two steering flags ends up true.
        if (btnname == "Ui")
        {
            PlayerPrefs.SetInt("con", 0);
            seting.useAccelerometerForSteering = false;
            seting.useSteeringWheelForSteering = false;
        }
        if (btnname == "Stering")
        {
            PlayerPrefs.SetInt("con", 1);
            seting.useAccelerometerForSteering = false;
            seting.useSteeringWheelForSteering = true;
        }
        if (btnname == "Accel")
        {
            PlayerPrefs.SetInt("con", 2);
            seting.useAccelerometerForSteering = true;
            seting.useSteeringWheelForSteering = false;
        }
    }
}
