using UnityEngine;

namespace ZENBEVANGames
{
    public class PlayersManager : MonoBehaviour
    {
        public static PlayersManager Instance { get; private set; }

        // The character prefabs that the Player's model is made from.
        public GameObject[] players;

        // Saved by the character screen (not in this code).
        public int SelectedPlayersIndex
        {
            get { return PlayerPrefs.GetInt("SelectedPlayersIndex"); }
        }

        void Awake()
        {
            Instance = this;
        }
    }
}
