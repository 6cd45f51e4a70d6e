/*
 * Sits on a head-icon item of the setting panel: shows a locked head and frame in gray with the
 * UGUI_GARY material, restores them, and Reset clears the head and frame instances under the two
 * panels before new ones are added.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHeadGray : MonoBehaviour
{
    public string HeadID;
    public GameObject HeadFramePanel;
    public GameObject HeadPanel;
    public Image HeadFrame;
    public Image Head;
    public Material UGUI_GARY;

    public void SetGrayColor()
    {
        Head.material = UGUI_GARY;
        HeadFrame.material = UGUI_GARY;
    }

    public void RecoveryGrayColor()
    {
        Head.material = null;
        HeadFrame.material = null;
    }

    public void Reset()
    {
        ClearChildren(HeadFramePanel.transform);
        ClearChildren(HeadPanel.transform);
        HeadFrame = null;
        Head = null;
    }

    void ClearChildren(Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Destroy(parent.GetChild(i).gameObject);
        }
    }
}
