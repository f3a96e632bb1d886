using UnityEngine;

public class CheckLevelComplete : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        // This runs every frame, so TaskComplete repeats each frame while no "Police" object
        // exists.
        if (GameObject.Find("Police") == null)
        {
            GameManager.Instance.TaskComplete();
        }
	}
}
