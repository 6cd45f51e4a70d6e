/*
 * Rebuilds a grid of log rows from a list of strings. Existing children are destroyed and the grid
 * repositioned, then one copy of the logItem template is added per string, activated, and filled
 * through LogItem's string overload.
 */
using System.Collections.Generic;
using UnityEngine;

public class LogInfo : MonoBehaviour {
    public UIGrid grid;
    public GameObject logItem;
    // Use this for initialization

    void Start() {

    }
    void ClearAllGridElements() {
        for (int i = 0; i < grid.transform.childCount; i++) {
            Destroy(grid.transform.GetChild(i).gameObject);
        }
        grid.Reposition();

    }
    public void InitLogInfo(List<string> list) {
        ClearAllGridElements();

        foreach (string str in list) {
            GameObject child = NGUITools.AddChild(grid.gameObject, logItem.gameObject);
            child.SetActive(true);
            LogItem item = child.GetComponent<LogItem>();
            item.InitLogItem(str);
        }

    }



}
