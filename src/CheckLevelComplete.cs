using UnityEngine;

public class CheckLevelComplete : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        // Once no "Police" object is left, the task completes and this component disables itself.
        if (GameObject.Find("Police") == null)
        {
            GameManager.Instance.TaskComplete();
            enabled = false;
        }
	}
}
