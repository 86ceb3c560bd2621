/// <summary>
/// Normal comes first: InputController compares with default(GameMode).
/// </summary>
public enum GameMode
{
    Normal,
    Sandbox
}
