/*
 * Keeps level and lives in PlayerPrefs; each get or set reads or writes storage, and an unset key
 * reads as 0.
 */
using UnityEngine;

public static class PlayerStats
{
	public static int Level
	{ 
		get
		{
			return PlayerPrefs.GetInt("Level");
		}
		set
		{
			PlayerPrefs.SetInt("Level", value);
		}
	}

	public static int Lives
	{
		get
		{
			return PlayerPrefs.GetInt("Lives");
		}
		set
		{
			PlayerPrefs.SetInt("Lives", value);
		}
	}
}
