using UnityEngine;

/// <summary>
/// Fails the mission when the player is level in z (within 0.1, or crossing it) but more than 50 away in x.
/// </summary>
public class detect_stalker : MonoBehaviour
{
    GameObject player;

    bool tracking;

    float last_z;

    // Use this for initialization
    void Start()
    {
        tracking = false ;
        player = GameObject.FindGameObjectWithTag("playerCar");
        // Level 5 tracks the player on foot instead of the car.
        if (GameManager.Instance.CurrentLevel == 5)
        { 
           player = GameObject.FindGameObjectWithTag("Player"); 
        }
            
    }

    // Update is called once per frame

    void Update()
    {
        // Checks begin only after the player or the player's car enters the trigger.
        if(tracking)
        {
            float z = player.transform.position.z - gameObject.transform.position.z;
            if (Mathf.Abs(z) < 0.1f || z * last_z < 0)
            {
                if (Mathf.Abs(player.transform.position.x - gameObject.transform.position.x) > 50)
                {
                    GameManager.Instance.GameLoose(0);
                }
            }
            last_z = z;


            // Beyond 120 in z and 50 in x the marker is hidden. Only re-entering the trigger shows
            // it again.
            if (Mathf.Abs(player.transform.position.z - gameObject.transform.position.z) > 120)
            {
                if (Mathf.Abs(player.transform.position.x - gameObject.transform.position.x) > 50)
                {
                    gameObject.GetComponent<bl_MiniMapItem>().HideItem();
                }
            }
        }
        
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Player" || col.gameObject.tag == "playerCar")
        {
            tracking = true;
            gameObject.GetComponent<bl_MiniMapItem>().ShowItem();
        }
    }
}
