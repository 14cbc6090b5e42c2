using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ReplayScript : MonoBehaviour
{
    //Shows the high score Text
    public Text highScore;

    //Shows the score of this round
    public Text roundScore;
    /// <summary>
    /// These keys are written by PlayerBehaviour. GetInt gives 0 for a key that has never been set.
    /// </summary>
    void Start()
    {   
        //Gets the high score from the player prefs field
        highScore.text = "Best: " + PlayerPrefs.GetInt("Highscore").ToString();

        //Gets the round score from the player prefs field
        roundScore.text = "This round: " + PlayerPrefs.GetInt("Roundscore").ToString();
    }

    
    void Update()
    {
        
    }

}
