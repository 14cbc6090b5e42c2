using UnityEngine;

/// <summary>
/// Spins one degree per frame about local up, so the speed follows the frame rate.
/// </summary>
public class PickUpBehaviour : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        //Rotates the pickup
        transform.Rotate(Vector3.up);
        
    }
}
