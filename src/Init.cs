using UnityEngine;

public class Init : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Boot scene: hands straight over to the start menu scene scMenu.
        Application.LoadLevel("scMenu");
    }

}
