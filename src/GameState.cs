/// <summary>
/// Game states, gameplay and map; views are created under one.
/// </summary>
public enum GameState
{
    GamePlay,
    Map
}
