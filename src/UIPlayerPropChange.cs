/*
 * Shows a player value and a fading change label. Awake subscribes RefreshProp to PlayerData's
 * refresh event, and OnDestroy removes it. RefreshProp writes both numbers and, one second later,
 * fades the change label from 1 to 0 over half a second with TweenAlpha.
 */
using UnityEngine;
using System.Collections;

#region UI属性修改
public class UIPlayerPropChange : MonoBehaviour
{
    public UILabel propNum;
    public UILabel propChangeNum;

    private TweenAlpha ta;

    int curPropNum;
    int changePropNum;

    void Awake()
    {
        PlayerData.Instance.OnRefreshPlayerInfoCallback += RefreshProp;
        ta = propChangeNum.GetComponent<TweenAlpha>();
    }
    // Use this for initialization
    void Start()
    {

    }
    public void RefreshProp(int curPropNum, int changePropNum)
    {
        this.curPropNum = curPropNum;
        this.changePropNum = changePropNum;
        propNum.text = curPropNum.ToString();
        propChangeNum.alpha = 1;
        // A positive change gets an explicit "+", so 20 shows "+20". A negative value keeps its
        // own minus sign, and zero shows "0".
        if (changePropNum > 0)
        {
            propChangeNum.text = ("+" + changePropNum);
        }
        else
        {
            propChangeNum.text = changePropNum.ToString();
        }
        StartCoroutine(HideChangeProp());
    }
    IEnumerator HideChangeProp()
    {
        yield return new WaitForSeconds(1);

        ta.from = 1;
        ta.to = 0;
        ta.duration = 0.5f;
        ta.ResetToBeginning();
        ta.Play(true);
    }

    public void ChangePropOver()
    {
        // Writes PlayerData's gold, whatever value RefreshProp last showed.
        propNum.text = PlayerData.Instance.gold.ToString();
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnDestroy()
    {
        PlayerData.Instance.OnRefreshPlayerInfoCallback -= RefreshProp;
    }
}
#endregion
