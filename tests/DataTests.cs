/*
 * Checks the loaded data tables and the parsing of their vector strings, which split on '#' and
 * scale each part by one hundredth.
 */
using System;
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void InitDataLoadsTheThreeTables ()
	{
		DataManager.InitData ();
		Assert.True (DataManager.DataInitFinishFlag);
		Assert.Equal ("Ball_70", DataManager.GetBallDataById ("70").Name);
		Assert.Equal ("8", DataManager.GetCharacterDataById ("8").ID);
		Assert.NotNull (DataManager.GetMissionDataById ("1"));
		Assert.Null (DataManager.GetBallDataById ("71"));
		// Seventy ball rows, which is why id 71 above has no entry.
		Assert.Equal (70, DataReader.LoadImportData<Data_Ball> ("Data_Ball").Count);
		Assert.Equal (8, DataManager.GetCharacterDataList ().Count);
	}

	[Fact]
	public void MissionListIsSortedBySort ()
	{
		var list = DataManager.GetMissionDataList ();
		Assert.True (list.Count > 1);
		for (int i = 1; i < list.Count; i++)
			Assert.True (list [i - 1].Sort <= list [i].Sort);
		// The first entry is not id 1, so the order follows Sort rather than id.
		Assert.NotEqual ("1", list [0].ID);
	}

	[Fact]
	public void VectorStringsParseInHundredths ()
	{
		// Trace: "150#-20#0" gives 150/100 = 1.5 and -20/100 = -0.2; a scale part of 100 gives 1.
		BallData ball = new BallData { BallPos = "150#-20#0", BallSca = "100#100#100" };
		Vector3 pos = ball.GetBallPos ();
		Assert.Equal (1.5f, pos.x, 4);
		Assert.Equal (-0.2f, pos.y, 4);
		Assert.Equal (Vector3.one.x, ball.GetBallSca ().z, 4);
		CharacterData character = new CharacterData { IconPos = "-35#120#0" };
		Assert.Equal (1.2f, character.GetIconPos ().y, 4);

		// Each part must be a whole number and three parts are needed: a letter or decimal throws
		// FormatException, two parts throw IndexOutOfRangeException.
		Assert.Throws<FormatException> (() => new BallData { BallPos = "1#x#2" }.GetBallPos ());
		Assert.Throws<FormatException> (() => new CharacterData { IconPos = "1.5#0#0" }.GetIconPos ());
		Assert.Throws<IndexOutOfRangeException> (() => new CharacterData { IconPos = "1#2" }.GetIconPos ());
	}
}
