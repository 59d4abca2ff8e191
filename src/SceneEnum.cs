/// <summary>
/// The game's scenes; each scene is named after its value.
/// </summary>
public enum SceneEnum
{
    StartMenu,
    Story,
    MarketGame
}
