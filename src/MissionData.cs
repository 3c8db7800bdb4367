/// <summary>
/// Row of the MissionData table: a mission of a MISSIONTYPE is done when its value reaches Target.
/// </summary>
public class MissionData
{
	public string ID;
	public int Sort;
	public int Type;
	public int Target;
	public string Desc;
}
