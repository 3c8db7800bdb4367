using System.Collections.Generic;

/// <summary>
/// The Data_Ball table, one row a ball in ID order from ball 1.
/// </summary>
public class DataCalManager
{
	private List<Data_Ball> ballList;

	public Data_Ball GetBall (int id)
	{
		if (ballList == null) {
			ballList = DataReader.LoadImportData<Data_Ball> ("Data_Ball");
		}
		return ballList [id - 1];
	}

	public string GetName (int id)
	{
		return GetBall (id).Name;
	}
}
