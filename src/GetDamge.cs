/*
 * Plays the death animation and completes a task when a bullet hits; disabling the component makes
 * the enabled check pass only once.
 */
using UnityEngine;

public class GetDamge : MonoBehaviour 
{

    void OnCollisionEnter(Collision col)
    {
        Debug.Log(col.gameObject.tag);

        if (col.gameObject.tag == "bullet" && enabled)
        {
            Debug.Log("HELLO BULLET");
            gameObject.GetComponent<Animator>().Play("Death");
            GameManager.Instance.TaskComplete();
            gameObject.GetComponent<GetDamge>().enabled = false;
        }

    }
}
