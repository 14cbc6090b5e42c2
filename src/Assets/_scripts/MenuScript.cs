using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class MenuScript : MonoBehaviour
{
    Button startButton;

    // Start is called before the first frame update
    void Start()
    {
        // Needs a Button on this same object. The listener is added each time the scene loads.
        Button btn = gameObject.GetComponent<Button>();
        btn.onClick.AddListener(TaskOnClick);
    }

    void Update()
    {
        
    }

    //Loads the next scene, in this game it is the game
    void TaskOnClick()
    {
        // Depends on build order: 1 is loaded here, and PlayerBehaviour loads 2 when the round
        // ends.
        SceneManager.LoadScene(1);
    }
}
