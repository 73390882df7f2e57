/*
 * Plays an animation and switches to a second camera at 0.3 time scale while the player is inside
 * this trigger, then restores the main camera and normal time on exit.
 */
using UnityEngine;

public class aeromove : MonoBehaviour
{

    [SerializeField]
    GameObject anim;
    public GameObject camera;
    public GameObject maincame;
    // Start is called before the first frame update
    void Start()
    {
      anim.gameObject.GetComponent<Animator>().enabled = false;
      camera.SetActive(false);
      anim.SetActive(false);
      // The tag lookup only finds active objects, so the main camera must be active at startup.
      maincame = GameObject.FindGameObjectWithTag("MainCamera");
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider col)
    {

      if (col.gameObject.tag == "Player")
      {
        anim.SetActive(true);
          anim.gameObject.GetComponent<Animator>().enabled = true;
          camera.SetActive(true);
          maincame.SetActive(false);
          Time.timeScale = 0.3f;
      }

    }
    private void OnTriggerExit(Collider col)
    {
      if (col.gameObject.tag == "Player")
      {
        // The animation object stays active and animating after exit.
        camera.SetActive(false);
        maincame.SetActive(true);
        Time.timeScale = 1;
      }

    }
  }
