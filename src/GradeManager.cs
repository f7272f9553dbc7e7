using UnityEngine;

namespace ZENBEVANGames
{
    /// <summary>
    /// The player's grade, saved; nothing in this code raises it.
    /// </summary>
    public class GradeManager : MonoBehaviour
    {
        public static GradeManager Instance { get; private set; }

        public int Grade
        {
            get { return PlayerPrefs.GetInt("Grade"); }
        }

        void Awake()
        {
            Instance = this;
        }
    }
}
