using UnityEngine;

public class HazardRotateandDestroy : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        //Rotates the meteor
        transform.Rotate(0, -2, 0, Space.Self);   
    }
    
    void OnTriggerEnter(Collider col){
        //If the meteor touches the killzone, the parent game object is destroyed.
        if(col.transform.tag == "KillZoneTag"){
            // The parent is destroyed, so this script must sit on a child of the hazard root.
            Destroy(transform.parent.gameObject);
        }
        
    }

}
