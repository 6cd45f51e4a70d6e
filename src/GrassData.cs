/*
 * Tracks an ID with current and previous cell IDs. InitData resets all three to -1, and ShowLog
 * prints them.
 */
using UnityEngine;

public class GrassData
{
	public void InitData()
	{
		this.id = -1;
		this.curCellID = -1;
		this.prvCellID = -1;
	}

	public void ShowLog()
	{
		Debug.Log("id:" + this.id + ", curCellID:" + this.curCellID + ",prvCellID:" + this.prvCellID);
	}

	public int id;

	public int curCellID;

	public int prvCellID;
}
