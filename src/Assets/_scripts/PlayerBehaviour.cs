using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves the player across a 3×3 grid of paths by swipe and handles pickup and hazard contacts. It
/// keeps score, shield and powerup state in statics that other scripts read.
/// </summary>
public class PlayerBehaviour : MonoBehaviour
{
    //The paths in which the player can move
    public static Vector3[] pathNum;
    //The final score
    public static double score;
    //What the player sees on the hud
    public static int displayedScore;
    //The speed the player goes between the paths
    public float speed;

    //The player's shield, if it is less than one, it'll be a regular material otherwise it will be a material with the shield.
    public static float shield;
    //The two variables below are here because the game feedback has to be different if powerups are active. They cannot be transfered through a MadeDontDestroyOnLoad Object as it would break the game
    public static bool multiplied;
    public static bool pickUpHazard;

    //Takes in the gamecontroller script to play a shake function
    public GameController gcCameraShake;


    //When these are true, the player will change position
    bool right;
    bool left;
    bool up;
    bool down;

    //Fields to stop the player's movement when it hits a hazard
    bool canMove;
    bool isHit;
    bool mayHit;

    /// <summary>
    /// The screen-space mouse position in pixels where the press started.
    /// </summary>
    Vector2 initialPos;

    //Save the position of the picked up hazard, so the new hazard doesn't spawn in the same place
    public static Vector3 tempPickUpPos;
    //Saves it into an int array, so the position can be found with its int
    public static int tempInt;
    /// <summary>
    /// Every Start runs before any Update, so pathNum is filled before GameController spawns
    /// pickups at it.
    /// </summary>
    void Start()
    {   
        //No hit has been registered at the start of the game
        isHit = false;
        mayHit = true;

        //Sets the shield to 0, as without any hazards in the game
        shield = 0;

        //Movement between the paths is allowed at the start of the game
        canMove = true;
        //The powerups start as not running either
        multiplied = false;
        pickUpHazard = false;

        //Default sets up the score  to 0
        score = 0;
        // score counts only pickups and drives GameController's difficulty steps. displayedScore
        // also gets the multiplier and hazard bonuses, and it is the value that is saved.
        displayedScore = 0;
        //Sets the speed
        speed = 0.1f;


        //Creates an array and enters the positions of the 9 paths a player can go through, all at a height of 0.45
        pathNum = new Vector3[9];
        // The fixed height of 0.45 lets later exact position checks match. PlayerMovement treats
        // index i as row i / 3 and column i % 3, with 4 in the centre.
        pathNum[0] = new Vector3(GameObject.Find("Path1").transform.position.x, 0.45f, GameObject.Find("Path1").transform.position.z);
        pathNum[1] = new Vector3(GameObject.Find("Path2").transform.position.x, 0.45f, GameObject.Find("Path2").transform.position.z);
        pathNum[2] = new Vector3(GameObject.Find("Path3").transform.position.x, 0.45f, GameObject.Find("Path3").transform.position.z);
        pathNum[3] = new Vector3(GameObject.Find("Path4").transform.position.x, 0.45f, GameObject.Find("Path4").transform.position.z);
        pathNum[4] = new Vector3(GameObject.Find("Path5").transform.position.x, 0.45f, GameObject.Find("Path5").transform.position.z);
        pathNum[5] = new Vector3(GameObject.Find("Path6").transform.position.x, 0.45f, GameObject.Find("Path6").transform.position.z);
        pathNum[6] = new Vector3(GameObject.Find("Path7").transform.position.x, 0.45f, GameObject.Find("Path7").transform.position.z);
        pathNum[7] = new Vector3(GameObject.Find("Path8").transform.position.x, 0.45f, GameObject.Find("Path8").transform.position.z);
        pathNum[8] = new Vector3(GameObject.Find("Path9").transform.position.x, 0.45f, GameObject.Find("Path9").transform.position.z);

        //At the beginning, the player should be in the middle, that's why it is assigned path number Four.
        gameObject.transform.position = pathNum[4];
    }

    
    void Update()
    {
        //On mouse down, the starting position of the click is saved.
        if(Input.GetMouseButtonDown(0)){
            initialPos = Input.mousePosition;
        }
        //Once the mouse is liffited, the final position of the click is saved and it starts the calculate fucntion
        if(Input.GetMouseButtonUp(0)){
            Calculate(Input.mousePosition);
        }

        //If the round's score is higher than the highscore, the highscore will be updated.
        if(displayedScore > PlayerPrefs.GetInt("Highscore", 0)){
            // Uses displayedScore and writes every frame while the record is being beaten.
            PlayerPrefs.SetInt("Highscore", displayedScore);
        }
    }
    /// <summary>
    /// Movement starts are checked in FixedUpdate, but Move itself steps once per rendered frame.
    /// </summary>
    void FixedUpdate()
    {
        //A fucntion which makes the player move.
        PlayerMovement();
    }

    /**
    This function calculates whether the player has slided up, down, left or right. 

    If the absolute X Value of the mouse created on the mouse down and then mouse up is greater than the absolute Y Value, the player wll move on the x axis. 
    **/
    void Calculate(Vector3 finalPos){

        //This calculates the absolute x and y value of the click, to eliminate double clicking
        float initx = Mathf.Abs(initialPos.x - finalPos.x);
        float inity = Mathf.Abs(initialPos.y - finalPos.y);

        // A release at the press position sets no direction and keeps any pending one. A drag of
        // 120 px right and 40 px down gives right. Equal distances fall to the vertical branch.
        if(initx > 0 || inity > 0){
            //A new swipe replaces an earlier one that had no path to move on
            right = left = up = down = false;
            if(initx > inity){
                if(initialPos.x > finalPos.x){
                    //move left
                    left = true;
                } 
                else{
                    //move right
                    right = true;
                }
            }

            else{
                if(initialPos.y > finalPos.y){
                    //move down
                    down = true;
                } 
                else{
                    //move up
                    up = true;
                }
            }
        }

    }
    void OnTriggerEnter(Collider col){
        //If the player hits a pickup
        if(col.gameObject.tag == "PickUpTag"){
            //This position is saved, so the new pickup doesn't spawn at the same position
            tempPickUpPos = col.transform.position;

            //This for loop iterates over the array, once the transform of the parent object of the pickdown is the same as the entry in the array, it will save the int entry too.
            for (int i = 0; i < pathNum.Length; i++) {
                // Matches only if the collider sits exactly on a pathNum entry. Otherwise tempInt
                // keeps its previous value.
                if (pathNum[i] == tempPickUpPos) {
                    tempInt = i;
                }
            }
            //Starts a sound function from the AudioManager Class
            FindObjectOfType<AudioManager>().Play("PickUpSound");

            //Destroys the pickup and increases the score.
            Destroy(col.transform.parent.gameObject);
            // The multiplier bonus below is added only to displayedScore, so the pace of
            // difficulty is not affected.
            score++;
            displayedScore++;

            //Adds two to the score as long as a power up is active.
            if(multiplied == true){
                displayedScore++;
            }
            
        }

        //If the player has collided with a hazard, the player takes one hit.
        if(col.gameObject.tag == "HazardTag"){
            // Both flags are reset at the end of this call, so they only guard inside it. isHit
            // stops a shield drop from 2 to 1 from also matching the shield == 1 check.
            if(mayHit){
                mayHit = false;
                //First, there is a check which stops the player from being hit repeatedly.
                if(shield >= 2 && isHit == false){
                    isHit = true;

                    //If the shield is 2 and pick up hazard is activated, it will only trigger a damage feedback.
                    if(pickUpHazard == true){
                        //Plays a sound
                        FindObjectOfType<AudioManager>().Play("PickUpSound");
                        //Adds plus five score
                        displayedScore+= 5;
                        //Destroys the hazard
                        Destroy(col.transform.parent.gameObject);
                    }
                    //If there is no power up active, the player boths gets hit and a damage feedback appears
                    else if(pickUpHazard == false){
                        //Destroys hazard
                        Destroy(col.transform.parent.gameObject);

                        //Sets the shield to one
                        shield = 1;

                        //A coroutine of the shake function from another script
                        StartCoroutine(gcCameraShake.Shake(0.15f, 0.2f));

                        //Plays a sound
                        FindObjectOfType<AudioManager>().Play("Hit");

                        //Changes to the player with one hit material.
                        gameObject.GetComponent<Renderer>().material = Resources.Load("PlayerWithShield") as Material;
                    }
                }

                //If the shield is 1 and pick up hazard is activated, it will only trigger a damage feedback.
                if(shield == 1 && isHit == false){
                    isHit = true;
                    if(pickUpHazard == true){
                        //Plays a sound
                        FindObjectOfType<AudioManager>().Play("PickUpSound");
                        //Adds plus five score
                        displayedScore+= 5;
                        //Destroys the hazard
                        Destroy(col.transform.parent.gameObject);
                    }
                    else if(pickUpHazard == false){
                        //Destroys hazard
                        Destroy(col.transform.parent.gameObject);
                        
                        //Sets the shield to 0
                        shield = 0;
                        //Shake function
                        StartCoroutine(gcCameraShake.Shake(0.15f, 0.2f));

                        //Plays a sound
                        FindObjectOfType<AudioManager>().Play("Hit");

                        //Changes to the player's original material
                        gameObject.GetComponent<Renderer>().material = Resources.Load("PlayerMat") as Material;
                    }
                }
                //If the shield is 0 and pick up hazard is activated, it will only trigger a damage feedback.
                if(shield == 0 && isHit == false){
                    // With no shield and the hazard powerup off, the round ends. ReplayScript
                    // reads the saved Roundscore.
                    isHit = true;

                    if(pickUpHazard == true){
                        //Plays a sound
                        FindObjectOfType<AudioManager>().Play("PickUpSound");
                        //Adds plus five score
                        displayedScore+= 5;
                        //Destroys the hazard
                        Destroy(col.transform.parent.gameObject);
                    }
                    else if(pickUpHazard == false){
                        //Plays a sound
                        FindObjectOfType<AudioManager>().Play("Hit");
                        //Saves the roundscore
                        PlayerPrefs.SetInt("Roundscore", displayedScore);
                        //Goes to the next scene
                        SceneManager.LoadScene(2);
                    }
                }
            }
            mayHit = true;
            isHit = false;
        }
        
    }
    /// <summary>
    /// Acts only while the player rests exactly on a grid position. A direction with no neighbour,
    /// such as right from index 2, stays set and does nothing until the next swipe clears it.
    /// </summary>
    void PlayerMovement(){
        //pathNum 0 
        if(gameObject.transform.position == pathNum[0]){
            if(right == true){
                right = false;
                StartCoroutine(Move(pathNum[1], speed));
            }
            if(down){
                down = false;
                StartCoroutine(Move(pathNum[3], speed));
            }
        }

        //pathNum 1  
        if(gameObject.transform.position == pathNum[1]){
            
            if(right){
                right = false;
                StartCoroutine(Move(pathNum[2], speed));
            }
            if(left){
                left = false;
                StartCoroutine(Move(pathNum[0], speed));
            }
            if(down){
                down = false;
                StartCoroutine(Move(pathNum[4], speed));
            }
        }

        
        //pathNum 2   
        if(gameObject.transform.position == pathNum[2]){
    
            if(left){
                left = false;
                StartCoroutine(Move(pathNum[1], speed));
            }
            if(down){
                down = false;
                StartCoroutine(Move(pathNum[5], speed));
            }
        }
        //pathNum 3 
        if(gameObject.transform.position == pathNum[3]){
            
            if(up){
                up = false;
                StartCoroutine(Move(pathNum[0], speed));
            }
            if(right){
                right = false;
                StartCoroutine(Move(pathNum[4], speed));
            }
            if(down){
                down = false;
                StartCoroutine(Move(pathNum[6], speed));
            }

        }
        //pathNum 4 
        if(gameObject.transform.position == pathNum[4]){
            
            if(up){
                up = false;
                StartCoroutine(Move(pathNum[1], speed));
            }
            if(right){
                right = false;
                StartCoroutine(Move(pathNum[5], speed));
            }
            if(left){
                left = false;
                StartCoroutine(Move(pathNum[3], speed));
            }
            if(down){
                down = false;
                StartCoroutine(Move(pathNum[7], speed));
            }
        }
        //pathNum 5 
        if(gameObject.transform.position == pathNum[5]){
     
            if(up){
                up = false;
                StartCoroutine(Move(pathNum[2], speed));
            }
            if(left){
                left = false;
                StartCoroutine(Move(pathNum[4], speed));
            }
            if(down){
                down = false;
                StartCoroutine(Move(pathNum[8], speed));
            } 
        }
        //pathNum 6 
        if(gameObject.transform.position == pathNum[6]){
            
            if(up){
                up = false;
                StartCoroutine(Move(pathNum[3], speed));
            }
            if(right){
                right = false;
                StartCoroutine(Move(pathNum[7], speed));
            }
        }
        //pathNum 7 
        if(gameObject.transform.position == pathNum[7]){
            
            if(up){
                up = false;
                StartCoroutine(Move(pathNum[4], speed));
            }
            if(right){
                right = false;
                StartCoroutine(Move(pathNum[8], speed));
            }
            if(left){
                left = false;
                StartCoroutine(Move(pathNum[6], speed));
            }
        }
        //pathNum 8 
        if(gameObject.transform.position == pathNum[8]){
            
            if(up){
                up = false;
                StartCoroutine(Move(pathNum[5], speed));
            }
            if(left){
                left = false;
                StartCoroutine(Move(pathNum[7], speed));
            }
        }
        
    }
    //This function moves the player position between the array entries
    IEnumerator Move(Vector3 destination, float maxSpeed){
        //The player is set to move only between the entries if the variable is true
        if(canMove == true){
            //This loop moves the player towards the destination with the help of the speed
            while(transform.position != destination) 
            {
                // Moves at most maxSpeed units per frame, not per second, so a gap of 2 units
                // takes 20 frames at 0.1. canMove goes false after the first frame and true again
                // on arrival, so it blocks a second Move started while one is under way.
                transform.position = Vector3.MoveTowards(transform.position, destination, maxSpeed);
                yield return null;
                //Disables movement while the player is in movement
                canMove = false;
            }
            //Sets it back to true, enabling movement again.
            canMove = true;
            
        }
    }
}
