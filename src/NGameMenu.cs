using UnityEngine;

public class NGameMenu : MonoBehaviour
{
    public enum GameState { Playing, Won, Lost }

    public static NGameMenu Instance;

    public GameObject wonPanel;
    public GameObject lostPanel;

    public GameState State { get; private set; }

    void Awake()
    {
        Instance = this;
        State = GameState.Playing;
    }

    public void OnWon()
    {
        End(GameState.Won, wonPanel);
    }

    public void OnLost()
    {
        End(GameState.Lost, lostPanel);
    }

    // A level is won or lost once: whatever comes after that changes nothing.
    void End(GameState state, GameObject panel)
    {
        if (State == GameState.Playing)
        {
            State = state;
            panel.active = true;
        }
    }
}
