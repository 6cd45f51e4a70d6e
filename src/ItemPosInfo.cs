using UnityEngine;

public class ItemPosInfo : MonoBehaviour
{
    /// <summary>
    /// 捡枪提示物体
    /// </summary>
    public GameObject itemPosObj;
    public EnumRefreshID refreshID;
    // Use this for initialization
    void Start()
    {
        itemPosObj.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
