/*
 * Holds one row of character data, with the icon position kept as a '#'-separated integer string
 * that GetIconPos turns into a Vector3 in hundredths.
 */
using System;
using UnityEngine;

public class CharacterData
{
	public string ID;                      
	public string Name;                    
	public string Desc;                    
	public int Target;                     
	public int RewardID;                   
	public string Icon;    
	public string IconPos;
	/// <summary>
	/// Parsed copy of IconPos, filled on the first GetIconPos call and reused on every later call.
	/// </summary>
	private int[] mIconPos = null;

	/// <summary>
	/// Splits IconPos on '#' and parses each part only while the cache is still null, so edits to
	/// IconPos after the first call are ignored. At least three integers are needed because indices
	/// 0 to 2 are read; for example "10#-5#0" gives (0.1, -0.05, 0).
	/// </summary>
	public Vector3 GetIconPos()                                                                                                                      
	{                                                                                                                                                
        if (!string.IsNullOrEmpty(IconPos)&& mIconPos == null) {                                                                                                      
            string[] temp = IconPos.Split(new char[]{'#'});                                                                                              
            mIconPos = new int[temp.Length];                                                                                                         
            for (int i = 0; i < temp.Length; i++) {                                                                                                  
                mIconPos[i] = int.Parse (temp[i]);                                                                                                   
            }                                                                                                                                        
        }                                                                                                                                            
        return new Vector3(mIconPos[0]/100f,                                                                                                         
						   mIconPos[1]/100f,                                                                                                         
						   mIconPos[2]/100f);                                                                                                        
    }
}
