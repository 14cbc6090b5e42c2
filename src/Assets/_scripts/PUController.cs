using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Every 40 seconds, darkens one of nine paths for 5 seconds. Standing on it starts one of five
/// powerups, and four of them run for puTimer seconds. It reads the Camera on this same object.
/// </summary>
public class PUController : MonoBehaviour
{
    //grabs the paths
    GameObject[] paths;

    //single powerup Text
    public Text puText;

    //colors
    Color32 orColour;
    Color32 orCamColor;
    Color32 lerpColor;
    Color32 hazardColor;
    Color32 newHazardColor;
    Color32 orPickUpColor;
    Color32 newPickUpColor;

    //Timer to spawn the powerups
    float puSpawn;
    //Timer so the powerups don't take residence in a path forever
    float puRemove;
    //The time a powerup lasts
    float puTimer;

    //The time used to fake a form of slowing down
    double slowedTimeToSpawn;

    //Saves the random number
    int randomNum;

    //Variables to set the timers 
    bool countDown;
    bool puActive;
    /// <summary>
    /// A one-frame signal from DetectPlayerPosition to the switch in Update, which clears it at
    /// once.
    /// </summary>
    bool powerUP;

    //determines which powerup is active
    bool slowDown;
    bool shield;
    bool rewind;
    bool multiplier;
    bool pickUpHazard;

    //All the paths
    public GameObject player;
    public GameObject path1;
    public GameObject path2;
    public GameObject path3;
    public GameObject path4;
    public GameObject path5;
    public GameObject path6;
    public GameObject path7;
    public GameObject path8;
    public GameObject path9;

    //shield is at its max feedback
    public Text toolTip;
    float toolTipTimer;
    bool toolTipBool;

    void Start()
    {
        //powerup booleans are set to false by default
        slowDown = false;
        shield = false;
        rewind = false;
        multiplier = false;
        pickUpHazard = false;

        //The timers and bools are all set to false by default.
        toolTipBool = false;
        countDown = false;
        powerUP = false;

        //This sets the timer of the powerups
        puSpawn = 40;
        puRemove = 5;
        // puSpawn is seconds between markings, puRemove is how long a marked path lasts, and
        // puTimer is the effect length. The four timed effects share puTimer, and each puts it
        // back to 10 when it ends.
        puTimer = 10;

        //This saves the gameobjects with their respective path into an array, so they can be access and manipulated easier
        paths = new GameObject[9];
        paths[0] = path1;
        paths[1] = path2;
        paths[2] = path3;
        paths[3] = path4;
        paths[4] = path5;
        paths[5] = path6;
        paths[6] = path7;
        paths[7] = path8;
        paths[8] = path9;

        //calls upon all the colors
        orColour = new Color32(255, 255, 255, 255);
        orCamColor = new Color32(215, 217, 216, 255);
        lerpColor = new Color32(96, 101, 99, 255);
        hazardColor = new Color32(115, 26, 26, 255);
        orPickUpColor = new Color32(62, 101, 25, 255);
        //The new colors are for better feedback when the powerups are active
        newPickUpColor = new Color32(225, 234, 60, 255);

        //This generates a random number to save random paths 
        randomNum = Random.Range(0, paths.Length);

        // The tooltip stays for 1.5 seconds and the timer is reset afterwards for the next time.
        toolTipTimer = 1.5f;
    }

    void Update()
    {
        //Calls upon all the functions
        PowerUpSpawn();
        DetectPlayerPosition();

        //This switch statement determins which power up function should be called
        if(powerUP == true){
            powerUP = false;
            // With int bounds 5 is excluded, so cases 0 to 4 each have a one in five chance and
            // default is never reached.
            switch (Random.Range(0, 5))
            {
                case 0:
                    slowDown = true;
                    break;
                case 1:
                    shield = true;
                    break;
                case 2:
                    rewind = true;
                    break;
                case 3:
                    multiplier = true;
                    break;
                case 4:
                    pickUpHazard = true;
                    break;
                default:
                    break;
            }
        }
        
        // Each effect runs every frame but returns at once unless its flag is set.
        SlowDownTime();
        Shield();
        RewindTime();
        Multiplier();
        PickUpHazard();
        //Timers for the powerups. Counts the time till a power up spawns
        puSpawn -= Time.deltaTime;
        
        //The cooldownbool enablws the timer to go down, and accesses a function which lasts for the duration of the powerup
        if(countDown){
            puRemove -= Time.deltaTime;
        }
        //Displays the tooltip, which gives context to the player about the powerups
        if(toolTipBool){ 
            toolTipTimer -= Time.deltaTime;
            toolTip.gameObject.SetActive(true);
            toolTip.text = "Shield full!";
            if(toolTipTimer < 0){
                toolTipBool = false;
                toolTip.gameObject.SetActive(false);
                toolTipTimer = 1.5f;
            }
        }
        
        //Default slowed time to spawn, this will be updated if the powerup is active this will speed down the time in which new hazards are spawned.
        slowedTimeToSpawn = 1000d;
    }

    void PowerUpSpawn(){
        
        // The path marked here uses the randomNum drawn earlier, so it is the same path
        // DetectPlayerPosition checks.
        if(puSpawn < 0){
            //Saves the time
            puSpawn = 40;
            
            //Starts the countdown function to remove the power ups
            countDown = true;

            //This colors the random path dark so that the player can anticipate a powerup
            paths[randomNum].GetComponent<Renderer>().material.color = new Color32 (54, 30, 50, 255);

            //Activates the power up bool, so the collision detection between the path and the player can be triggered
            puActive = true;
        }

        //This removes the power ups once the timer runs out
        if(puRemove < 0){
            //Saves the time 
            puRemove = 5;

            //iterations over the paths array to assign a new color, this is done so that the old randomly assigned path, doesn't stay dark.
            for (int i = 0; i < paths.Length; i++)
            {
                // All nine paths go back to white, since only randomNum tells which one was
                // darkened.
                paths[i].GetComponent<Renderer>().material.color = orColour;
            }

            //Stops the countdown of the path
            countDown = false;
            //Resets the power up boolean, so the player cannot move to it anymore.
            puActive = false;

            //Creates a new random path to spawn the power up at
            randomNum = Random.Range(0, paths.Length);
        }
        
    }

    void DetectPlayerPosition(){

        //Checks if the player is in the same position as a powerup
        if(player.transform.position.x == paths[randomNum].transform.position.x){
            // Compares x and z exactly, so this only holds while the player is standing still on a
            // position built from this path's x and z. It never holds mid-move.
            if(player.transform.position.z == paths[randomNum].transform.position.z){
                //Plays a sound
                if(puActive == true){
                    // A value of 0 is not below zero. The countdown later in this same Update
                    // makes it negative, so next frame PowerUpSpawn clears puActive and the
                    // powerup fires only once.
                    FindObjectOfType<AudioManager>().Play("PowerUp");
                    //Collision between the player and the powerup
                    powerUP = true;
                    //Sets the pu remove timer to 0 once the collision is detected, so the pu is removed.
                    puRemove = 0f;
                }
                
            }
        }

    }
    //The speed up the meteors and shooting spawn once this is activated, gives the illusion of slowing down.
    void SlowDownTime(){
        if(slowDown){
            //Starts an alternating coloration of the background, giving itan atmospheric feedback.
            gameObject.GetComponent<Camera>().backgroundColor= Color.Lerp(lerpColor, orCamColor, Mathf.PingPong(Time.time, 1));

            //Starts a timer, which lasts for the same amount as the running time of the power up timer
            puTimer -= Time.deltaTime;
            // While active, the hazard countdown is pinned to slowedTimeToSpawn (1000 seconds)
            // every frame, so no hazard spawns. Speed 0.1 is a tenth of normal.
            if(puTimer > 0){
                //Changes the speed of the hazards during the duration of the powerup
                HazardBehaviour.speed = 0.1f;

                //Adjusts the time which the hazards will spawn
                GameController.timeToSpawn = slowedTimeToSpawn;
            }
            else {
                //Once the power up is finished, the background color is reset
                gameObject.GetComponent<Camera>().backgroundColor = orCamColor;

                //Once time runs our, the power up can turn off, or reset.
                slowDown = false;
                puTimer = 10;

                //Resumes normal speed of the hazards
                HazardBehaviour.speed = 1;

                //Resumes normal spawning
                GameController.timeToSpawn = GameController.storedTimeToSpawn;
            }
        }
    }

    //Gives the player a shield against one hazard
    void Shield(){
        if(shield){
            //If the shield is under two, it is increased. This prevents the shield from going over 2
            if(PlayerBehaviour.shield < 2){
                // This check keeps the shield at 2 or below. When it is already full, the powerup
                // is used up only to show the tooltip.
                shield = false;
                //Color coroutine
                StartCoroutine(PUFeedback(orCamColor, lerpColor));

                //Addsone to the shield, this check whether or not the player enters the collider
                PlayerBehaviour.shield++;

                //Replaces the original player material with a different material, which indicates that the shield is now active
                if(PlayerBehaviour.shield == 1){
                    // The material must sit in a Resources folder. Using "as Material" gives null
                    // if the loaded asset is not a material.
                    player.GetComponent<Renderer>().material = Resources.Load("PlayerWithShield") as Material;
                }
                if(PlayerBehaviour.shield == 2){
                    player.GetComponent<Renderer>().material = Resources.Load("PlayerWithShield2") as Material;
                }
            
            }
            else{
                //The shield is already full, so the powerup is discarded
                shield = false;
                //Sets the shield full tooltip to true
                toolTipBool = true;
                
            }

        }
    }

    //This function alternates the background color and makes the hazards move backwards while pausing the spawn. It gives the illusion of time being rewinded.
    void RewindTime(){
        if(rewind){


            gameObject.GetComponent<Camera>().backgroundColor= Color.Lerp(lerpColor, orCamColor, Mathf.PingPong(Time.time, 1));
            puTimer -= Time.deltaTime;
            // A negative speed moves every hazard backwards along its local right at 0.8 of normal
            // speed.
            if(puTimer > 0){

                //Changes the speed of the hazards
                HazardBehaviour.speed = -0.8f;

                //Changes the spawn interval 
                GameController.timeToSpawn = slowedTimeToSpawn;
            }
            else {
                gameObject.GetComponent<Camera>().backgroundColor = orCamColor;

                //Ends the powerup
                rewind = false;
                puTimer = 10;

                //Resumes the old speed of the hazards and the old spawn interval
                HazardBehaviour.speed = 1;
                GameController.timeToSpawn = GameController.storedTimeToSpawn;
            }
        }
    }

    //The points the player is awarded once the player hits a pickup doubles. In other words, it doubles the score.
    void Multiplier(){
        if(multiplier){

            //Grabs all pickups in the scene
            GameObject[] pickup;
            pickup = GameObject.FindGameObjectsWithTag("PickUpTag");

            //Alternates between two colors, one the normal one and one indicating the scoremultiplier
            gameObject.GetComponent<Camera>().backgroundColor= Color.Lerp(lerpColor, orCamColor, Mathf.PingPong(Time.time, 1));
            puTimer -= Time.deltaTime;
            if(puTimer > 0){
                // This runs every frame, so pickups that spawn during the effect are also
                // recoloured. amountPickUp is set inside the loop, so it is only raised on frames
                // where a pickup exists.
                for (int i = 0; i < pickup.Length; i++)
                {
                    //Assigns a different color to the pickup, so that the player know's that it's multiplying
                    pickup[i].GetComponent<Renderer>().material.color = newPickUpColor;
                    //Adjusts the amount of pickups allowed in the game, so if two are collected, two new ones will spawn.
                    GameController.amountPickUp = 2;
                }
                //Changes the variable, so when the player hits a pickup, it'll add additional points
                PlayerBehaviour.multiplied = true;

            }
            else {
                //Resumes the original color of the pickups
                for (int i = 0; i < pickup.Length; i++)
                {
                    pickup[i].GetComponent<Renderer>().material.color = orPickUpColor;

                }
                //Resumes the background color
                gameObject.GetComponent<Camera>().backgroundColor = orCamColor;
                //Ends the powerup
                multiplier = false;
                // When the effect ends, one tagged pickup's parent is destroyed, so at most one of
                // the two allowed pickups stays.
                puTimer = 10;

                //Resumes the score variable, so that if the player hits a pickup, only one point is awarded 
                PlayerBehaviour.multiplied = false;

                //Resumes the amount of in game pickups
                GameController.amountPickUp = 1;

                //Destroys one of the pickups in the game
                Destroy(GameObject.FindGameObjectWithTag("PickUpTag").transform.parent.gameObject);
            }
        }
    }
    //Allows the player to destroy hazards without taking any damage
    void PickUpHazard(){
        if(pickUpHazard){

            //Grabs all hazards in them game
            GameObject[] hazard;
            hazard = GameObject.FindGameObjectsWithTag("HazardTag");

            //Alternates the background color
            gameObject.GetComponent<Camera>().backgroundColor= Color.Lerp(lerpColor, orCamColor, Mathf.PingPong(Time.time, 1));
            puTimer -= Time.deltaTime;
            if(puTimer > 0){
                //Gives the player the ability to destroy hazards and grants additional score
                PlayerBehaviour.pickUpHazard = true;

                //Changes color of the hazards
                for (int i = 0; i < hazard.Length; i++)
                {
                    // Hazards spawned during the effect are recoloured on the next frame. When it
                    // ends, only the hazards present at that moment get hazardColor back.
                    hazard[i].GetComponent<Renderer>().material.color = orPickUpColor;
                }

            }
            else {
                //Resets the background color
                gameObject.GetComponent<Camera>().backgroundColor = orCamColor;
                //Resumes the bool
                pickUpHazard = false;
                puTimer = 10;
                //Resumes the old score variable, so if the player hits a hazard, the playerr will not be awarded additional points
                PlayerBehaviour.pickUpHazard = false;

                //Resumes the default color for the hazards
                for (int i = 0; i < hazard.Length; i++)
                {
                    hazard[i].GetComponent<Renderer>().material.color = hazardColor;

                }
            }
        }
    }

    //Generic feedback for when a powerup is initiated
    IEnumerator PUFeedback(Color color1, Color color2) {
        // Fades the background to color2 and then back. Each frame adds Time.time / 150 to the
        // blend, so the fade speeds up the longer the game has run. At Time.time 30 a frame adds
        // 0.2, so it arrives in five frames. Color.Lerp clamps at 1 and returns the exact end
        // color, which ends each loop.
        float time = 0;

        //Changes the bakcground color once soon as this coroutine is first called upon
        gameObject.GetComponent<Camera>().backgroundColor = color1;

        //Switches towards the other color until the time is up
        while (gameObject.GetComponent<Camera>().backgroundColor != color2)
        {
            time += Time.time / 150;
            gameObject.GetComponent<Camera>().backgroundColor = Color.Lerp(color1, color2, time);
            yield return null;
        }

        //Switches back to the origianl color, which is being saved in the color variable
        time = 0;
        while (gameObject.GetComponent<Camera>().backgroundColor != color1)
        {
            time += Time.time / 150;
            gameObject.GetComponent<Camera>().backgroundColor = Color.Lerp(color2, color1, time);
            yield return null;
        }

    
    }

}
