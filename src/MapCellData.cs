/*
 * Map cell record holding an ID, an item ID string and a world position.
 */
using UnityEngine;

public class MapCellData
{
	public int id;

	public string itemID = string.Empty;

	public Vector3 pos = Vector3.zero;
}
