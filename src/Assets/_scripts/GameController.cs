using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Spawns hazards on a countdown and keeps the pickup count at amountPickUp. It shortens the
/// countdown as the score rises. PUController also writes the static timing fields.
/// </summary>
public class GameController : MonoBehaviour
{
    List<Transform> spawnHazardPos;
    int randomHazPos;
    /// <summary>
    /// Seconds left until the next hazard. It drops each frame, and a hazard spawns once it goes
    /// below zero.
    /// </summary>
    public static double timeToSpawn;
    //This saves the time to spawn, so when the powerup finishes, the game returns to normal
    public static double storedTimeToSpawn;
    //This is the fixedtime which does not change
    public static double fixedTime;
    //Current score, to check when an object should spawn, default is 0
    double curScor;
    //calculates when a pickup should spawn default is 1, but if there is a powerup, this number will change to 2. 
    public static float amountPickUp;
    //score text
    public Text scoreText;

    //shake
    float duration;
    
    
    //Fields to grab all the spawners that the hazards spawn from
    public Transform objS1;
    public Transform objS2;
    public Transform objS3;
    public Transform objS4;
    public Transform objS5;
    public Transform objS6;
    public Transform objS7;
    public Transform objS8;
    public Transform objS9;
    public Transform objS10;
    public Transform objS11;
    public Transform objS12;

    /// <summary>
    /// These are only read once, to seed availableSpawnPos in Start.
    /// </summary>
    bool path0;
    bool path1;
    bool path2;
    bool path3; 
    bool path4;
    bool path5;
    bool path6;
    bool path7;
    bool path8;
    
    //Used to spawn pickups at random positions
    int randomNum;
    int storedRanNum;
    //This array is used to safe which paths are taken/available
    public bool[] availableSpawnPos;
    /// <summary>
    /// List index i is paired with the scene object named "ObjectSpawner" + (i + 1), so objS1 to
    /// objS12 must stay in this order.
    /// </summary>
    void Awake()
    {
        //This adds all the spawnpoints, so there are positions to spawn at
        spawnHazardPos = new List<Transform>();
        spawnHazardPos.Add(objS1);
        spawnHazardPos.Add(objS2);
        spawnHazardPos.Add(objS3);
        spawnHazardPos.Add(objS4);
        spawnHazardPos.Add(objS5);
        spawnHazardPos.Add(objS6);
        spawnHazardPos.Add(objS7);
        spawnHazardPos.Add(objS8);
        spawnHazardPos.Add(objS9);
        spawnHazardPos.Add(objS10);
        spawnHazardPos.Add(objS11);
        spawnHazardPos.Add(objS12);

        
    }

    
    void Start()
    {
        //Sets the player score variable to 0
        PlayerBehaviour.displayedScore = 0;

        //All of these paths should be false from the start, the game would otherwise not spawn a heart on these paths
        path0 = false;
        path1 = false;
        path2 = false;
        path3 = false;
        path4 = false;
        path5 = false;
        path6 = false;
        path7 = false;
        path8 = false;

        //These variables will be saved into an array, so the paths can be easily accessed.
        availableSpawnPos = new bool[9];
        // The bool values are copied, so later changes to the path fields do not reach the array.
        availableSpawnPos[0] = path0;
        availableSpawnPos[1] = path1;
        availableSpawnPos[2] = path2;
        availableSpawnPos[3] = path3;
        availableSpawnPos[4] = path4;
        availableSpawnPos[5] = path5;
        availableSpawnPos[6] = path6;
        availableSpawnPos[7] = path7;
        availableSpawnPos[8] = path8;
        
        //default is 1, but if there is a powerup it will be 2.
        amountPickUp = 1;

        //Stores the current score
        curScor = PlayerBehaviour.score;

        //This is the default spawning time of the hazards, the higher the number the slower the game will spawn new hazards.
        fixedTime = 6.5;
        

        timeToSpawn = fixedTime;

        //Random number is gernated, which will decide from which position the first hazard will be spawned.
        randomHazPos = Random.Range(0, spawnHazardPos.Count);

        //The random number is assigned to a string which includes "ObjectSpawner", this will instantiate the object and have it rotate towards the center of the screen.
        int gameObNum = randomHazPos + 1;
        // Position comes from the list entry and rotation from the spawner found by name, so both
        // must be the same spawner.
        Instantiate(Resources.Load("HazardParent"), spawnHazardPos[randomHazPos].transform.position, GameObject.Find("ObjectSpawner" + gameObNum).transform.rotation);
        
        //A new random number is generated for the next hazard's position.
        randomHazPos = Random.Range(0, spawnHazardPos.Count);

        timeToSpawn = fixedTime;
    }

    
    void Update()
    {
        //Sends variables into functions
        SpawnHazard();
        SpawnPickup();
        IncreaseDifficulty();

        //decreases the timer
        timeToSpawn -= Time.deltaTime;

        //displays the score on the hud
        scoreText.text = PlayerBehaviour.displayedScore.ToString();
    }
    //This function creates hazards in a random manner every time the timer runs out. Time it takes to spawn a new Hazard will decrease over score. 
    void SpawnHazard(){
        //If the timer runs out, the hazard is instantiated and the random number is generated again. Ober bjecst rotate towards the center of the screen.
        if (timeToSpawn < 0){
            int gameObNum = randomHazPos + 1;
            Instantiate(Resources.Load("HazardParent"), spawnHazardPos[randomHazPos].transform.position, GameObject.Find("ObjectSpawner" + gameObNum).transform.rotation);
            //generates a new number
            randomHazPos = Random.Range(0, spawnHazardPos.Count);
            //sets the default spawn time
            timeToSpawn = fixedTime;
        }
        
    }
    //Spawns a pickup in the game
    void SpawnPickup(){
        //If the game scene contains less pickups than the variable, another pickup will be spawned
        if(GameObject.FindGameObjectsWithTag("PickUpTag").Length < amountPickUp)
        {  
            //generates a random number
            randomNum = Random.Range(0, 9);
                

            // Index 0 to 8 matches the nine entries of availableSpawnPos and
            // PlayerBehaviour.pathNum. If the drawn path is taken, nothing spawns this frame and
            // the count check runs again next frame.
            if(availableSpawnPos[randomNum] == false)
            {
                //If the path is free, a new pickup will spawn.
                StartCoroutine(MultiPickUpSpawn());   
            }
            else
            {
                //If the number is occupied, the game will generate a new one.
                randomNum = Random.Range(0, 9);  
            }
        }
    }
    //This function shortens the hazard spawn interval as the score increases. 
    void IncreaseDifficulty(){
        //Once the player has scored ten more points, hazards start spawning faster.
        if(PlayerBehaviour.score == curScor + 10){
            // The check uses equality, so a step happens only when score lands exactly on curScor
            // + 10. Each step multiplies by 0.9: 6.5 becomes 5.85, then 5.265. A value just above
            // the floor can step below it once, for example 0.95 becomes 0.855, before the next
            // step sets 0.9.
            if (fixedTime > 0.9)
            {
                //Is current score is updated
                curScor = PlayerBehaviour.score;
                //Decreases the time it takes for new hazards to spawn by 10 percent.
                fixedTime -= fixedTime * 0.1f;
                // PUController restores timeToSpawn from this value when slow-down or rewind ends.
                // Start never sets it, so before the first step it keeps its earlier value, which
                // is 0 in a fresh run.
                storedTimeToSpawn = fixedTime;
            }
            else
            {
                //This limits the way fast hazards can instantiate. Can't be quicker than 0.9
                fixedTime = 0.9f;
                storedTimeToSpawn = fixedTime;
                Debug.Log(fixedTime);
            }
        }
    }
    /// <summary>
    /// Each frame, sets this object's local x and y to random values of up to ±0.1 × magnitude,
    /// centred on 0 and not on the old x and y. The old position comes back after duration seconds.
    /// With magnitude 0.2 the offset is at most ±0.02.
    /// </summary>
    public IEnumerator Shake(float duration, float magnitude)
    {
        Vector3 originalPos = transform.localPosition;

        float elapsed = 0f;

        while (elapsed < duration)
        {
            float x = Random.Range(-0.1f, 0.1f) * magnitude;
            float y = Random.Range(-0.1f, 0.1f) * magnitude;

            transform.localPosition = new Vector3(x, y, originalPos.z);

            elapsed += Time.deltaTime;

            yield return null;
        }
        transform.localPosition = originalPos;
    }
    
    /// <summary>
    /// Everything before the yield runs during StartCoroutine, so the pickup and both array updates
    /// happen in the calling frame. PlayerBehaviour.tempInt is the path of the last collected
    /// pickup, and that path is freed here.
    /// </summary>
    IEnumerator MultiPickUpSpawn()
    {
        //Spawns a pickup
        Instantiate(Resources.Load("PickUpParent"), PlayerBehaviour.pathNum[randomNum], Quaternion.identity);
        //frees up the last position 
        availableSpawnPos[PlayerBehaviour.tempInt] = false;
        //changes the array to reflect on the position taken
        availableSpawnPos[randomNum] = true;
        yield return new WaitForSeconds(1f);
    }

}
