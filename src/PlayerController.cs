using UnityEngine;
using ZENBEVANGames;

public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance { get; private set; }

    // The sky turns by it (SkyMoving).
    public float adSpeet = 1f;

    // The player's x, for the colour walls (not in this code).
    public string colorX;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The selected character's model is the Player's first child.
        Instantiate(PlayersManager.Instance.players[PlayersManager.Instance.SelectedPlayersIndex], transform);
    }

    public void pushColor(string x)
    {
        colorX = x;
    }
}
