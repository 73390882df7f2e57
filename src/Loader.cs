using UnityEngine;
using UnityEngine.SceneManagement;
public class Loader : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Invoke looks the method up by name, so renaming Load silently stops the load.
        Invoke("Load",5f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void Load()
    {
        SceneManager.LoadScene("sample");
    }
}
