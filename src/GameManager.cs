using UnityEngine;

/// <summary>
/// The mission state that every script reports to: the level and the objective the player is on,
/// both counted from 1.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public int CurrentLevel = 1;

    public int Objectives = 1;

    void Awake()
    {
        Instance = this;
    }

    public void TaskComplete()
    {
        Debug.Log("Objective " + Objectives + " complete");
        Objectives++;
    }

    public void GameLoose(int reason)
    {
        Debug.Log("Mission failed, reason " + reason);
        Time.timeScale = 0;
    }
}
