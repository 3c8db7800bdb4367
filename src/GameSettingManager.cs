/// <summary>
/// Settings for testing the game: in test mode the road board takes ElasticClick as its force.
/// </summary>
public class GameSettingManager : SingletonUnity<GameSettingManager>
{
	public static bool IsGameTestFlag = false;

	public float ElasticClick = 2.9f;
}
