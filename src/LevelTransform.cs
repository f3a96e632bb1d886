/*
 * Moves this object to the pose of the cartransform child for the current level; level 1 uses
 * child 0.
 */
using UnityEngine;

public class LevelTransform : MonoBehaviour {

    public GameObject cartransform;
    // Use this for initialization
	void Start () {
        gameObject.transform.position = cartransform.transform.GetChild(GameManager.Instance.CurrentLevel-1).transform.position;
        gameObject.transform.rotation = cartransform.transform.GetChild(GameManager.Instance.CurrentLevel-1).transform.rotation;

	}
	
	
}
