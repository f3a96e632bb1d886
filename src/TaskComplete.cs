/*
 * Acts as a mission trigger zone whose effect depends on what enters it and on the GameManager
 * level and objective count. Player cars, the player and follow cars report TaskComplete, and most
 * of these paths also hide and deactivate the zone. A stolen car only sets its auto-park flag
 * while inside. StartCarPark uses the stolen car stored at entry, and it and the level 3 fire
 * sequence are timed coroutines that end by reporting TaskComplete.
 */
using UnityEngine;
using System.Collections;

public class TaskComplete : MonoBehaviour {

    public GameObject firecam;
    public GameObject fireobject;
    public GameObject carparkcam;
    GameObject stolenCar;
    bool fireplaying;


    void OnTriggerEnter(Collider col)
    {
        // On level 2 a player car entering has no effect here.
        if (col.gameObject.tag == "playerCar" && GameManager.Instance.CurrentLevel != 2)
        {
            GameManager.Instance.TaskComplete();
            col.gameObject.GetComponent<RCC_EnterExitCar>().tskcom = true;
            gameObject.GetComponent<bl_MiniMapItem>().HideItem();

            gameObject.SetActive(false);
        }




        if (col.gameObject.tag == "Player")            
        {
            if (GameManager.Instance.CurrentLevel == 3 && GameManager.Instance.Objectives == 1)
            {
                // The flag keeps repeated entries from starting overlapping fire sequences.
                if (!fireplaying)
                {
                    StartCoroutine(WaitForFire(4f));
                }
            }
            else if (GameManager.Instance.CurrentLevel != 6)
            {
                // On level 6 player contact completes nothing.
                GameManager.Instance.TaskComplete();

                gameObject.GetComponent<bl_MiniMapItem>().HideItem();

                gameObject.SetActive(false);
            }
        }


        if (col.gameObject.tag == "FollowCar")
        {
            GameManager.Instance.TaskComplete();
            col.gameObject.GetComponent<RCC_AICarController>().enabled = false;
            gameObject.SetActive(false);
        }

        if (col.gameObject.tag == "stolenCar")
        {
            // Stored so StartCarPark can act on it; before any stolen car enters, this is null.
            stolenCar = col.gameObject;
            stolenCar.GetComponent<RCC_EnterExitCar>().car_auto_park = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "stolenCar")
        {
            col.GetComponent<RCC_EnterExitCar>().car_auto_park = false;
        }
    }

    public void StartCarPark()
    {
        StartCoroutine(WaitForCarPark(7f,stolenCar));
    }

    IEnumerator WaitForCarPark(float time , GameObject car)
    {
        carparkcam.SetActive(true);
        // A depth of 10 draws this camera after cameras with lower depth.
        carparkcam.GetComponent<Camera>().depth = 10;
        // Kinematic so the spline mover drives the car without physics forces.
        car.GetComponent<Rigidbody>().isKinematic = true;
        car.GetComponent<SWS.splineMove>().enabled = true;

        GetComponent<MeshRenderer>().enabled = false;
        gameObject.GetComponent<bl_MiniMapItem>().HideItem();
        
        yield return new WaitForSeconds(time);
        car.GetComponent<bl_MiniMapItem>().HideItem();

        carparkcam.SetActive(false);
        car.gameObject.SetActive(false);
        GameManager.Instance.TaskComplete();

    }

    IEnumerator WaitForFire(float time)
    {
        fireplaying = true;
        firecam.SetActive(true);
        fireobject.SetActive(true);
        GetComponent<MeshRenderer>().enabled = false;

        yield return new WaitForSeconds(time);
        GameManager.Instance.TaskComplete();
        fireplaying = false;
    }
}
