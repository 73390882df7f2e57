using UnityEngine;

public class buttons_tranparency : MonoBehaviour
{
   public Color mycolr;

   public GameObject[] buttons;
    // Start is called before the first frame update
    void Start()
    {
       // White at alpha 0x75, about 46% opaque.
       ColorUtility.TryParseHtmlString("#FFFFFF75", out mycolr);
        Invoke("traparentbutton", 7);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void traparentbutton()
    {
        // Needs at least nine buttons.
        for (int i = 0; i <= 8; i++)
        {
            buttons[i].GetComponent<UnityEngine.UI.Image>().color = mycolr;
        }
    }
}
