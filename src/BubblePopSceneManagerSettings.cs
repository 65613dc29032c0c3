/// <summary>
/// Settings of the scene manager; the game has none.
/// </summary>
public class BubblePopSceneManagerSettings
{
}
