using UnityEngine;

public class HazardBehaviour : MonoBehaviour
{
    //The speed and direction in which the meteors should move
    public static float speed;
    // Start is called before the first frame update
    void Start()
    {
        // Static and shared by all hazards, so every new hazard's Start sets it back to 1.
        speed = 1;
    }

    // Update is called once per frame
    void Update()
    {
        //Moves the meteor forward
        transform.Translate(Vector3.right * speed * Time.deltaTime);
    }
}
