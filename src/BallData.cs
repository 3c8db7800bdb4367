/*
 * Holds one row of ball configuration whose position, rotation, scale and start position arrive as
 * '#'-separated integer strings. Each getter parses its string once into a private int array,
 * keeps that array as a cache and returns a Vector3 built from the first three entries divided by
 * 100.
 */
using System;
using UnityEngine;

public class BallData
{
	public string ID;
	public string Name;
	public int ColliderType;
	
	public string BallPos;
	private int[] mBallPos = null;
	public string BallRot;
	private int[] mBallRot = null;
	public string BallSca;
	private int[] mBallSca = null;

	public string BallStartPos;
	private int[] mBallStartPos = null;

    public int LightFlag;

    /// <summary>
    /// Parses BallPos only while the cache is null, so a change to BallPos after the first call is
    /// not seen. The string must hold at least three integers; for example "150#-20#300" gives
    /// (1.5, -0.2, 3).
    /// </summary>
    public Vector3 GetBallPos()
	{		
        if (!string.IsNullOrEmpty(BallPos) && mBallPos == null) {
            string[] temp = BallPos.Split(new char[]{'#'});
            mBallPos = new int[temp.Length];
            for (int i = 0; i < temp.Length; i++) {
                mBallPos[i] = int.Parse (temp [i]);
            }
        }
		return new Vector3(mBallPos[0]/100f,
						   mBallPos[1]/100f,
						   mBallPos[2]/100f);
	}

	/// <summary>
	/// Uses the same parse-and-cache rule as GetBallPos on BallRot; because values are in
	/// hundredths, "9000#0#0" gives 90 on the x axis.
	/// </summary>
	public Vector3 GetBallRot()
	{
		
        if (!string.IsNullOrEmpty(BallRot) && mBallRot == null) {
            string[] temp = BallRot.Split(new char[]{'#'});
            mBallRot = new int[temp.Length];
            for (int i = 0; i < temp.Length; i++) {
                mBallRot [i] = int.Parse (temp [i]);
            }
        }
		return new Vector3 (mBallRot [0] / 100f,
		                    mBallRot [1] / 100f,
		                    mBallRot [2] / 100f);
	}

	public Vector3 GetBallSca()
	{
		
        if (!string.IsNullOrEmpty(BallSca) && mBallSca == null) {
            string[] temp = BallSca.Split(new char[]{'#'});
            mBallSca = new int[temp.Length];
            for (int i = 0; i < temp.Length; i++) {
                mBallSca [i] = int.Parse (temp [i]);
            }
        }
		return new Vector3 (mBallSca [0] / 100f,
		                    mBallSca [1] / 100f,
		                    mBallSca [2] / 100f);
	}

	public Vector3 GetBallStartPos()
	{
        if (!string.IsNullOrEmpty(BallStartPos)&& mBallStartPos == null) {
            string[] temp = BallStartPos.Split(new char[]{'#'});
            mBallStartPos = new int[temp.Length];
            for (int i = 0; i < temp.Length; i++) {
                mBallStartPos[i] = int.Parse (temp[i]);
            }
        }
		return new Vector3(mBallStartPos[0]/100f,
		                   mBallStartPos[1]/100f,
		                   mBallStartPos[2]/100f);
	}
	
}
