/// <summary>
/// Game phases; Pre_GameOver lies between death and either revive or game over.
/// </summary>
public enum GameState
{
    Prepare,
    Playing,
    Pre_GameOver,
    GameOver
}
