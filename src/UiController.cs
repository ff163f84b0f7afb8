using UnityEngine;

public class UiController : MonoBehaviour
{
    // The in-game UI, which holds the score text.
    public GameObject GamePanel;

    /// <summary>
    /// Set to true when the game starts, to show the in-game UI.
    /// </summary>
    public bool StartGame
    {
        set { GamePanel.SetActive(value); }
    }
}
