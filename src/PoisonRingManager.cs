/*
 * Drives the shrinking poison circle one ring at a time. StartPoisonRing reads the ring count and
 * calls ResetData, which loads the config for the current and next ring, places the big and small
 * markers through SetRingDot and advances curRing. Update waits motionlessTime seconds, then
 * tweens the big marker's position and scale onto the small one over mobileTime. When the scale
 * tween completes, ResetData runs again, until curRing reaches maxRing. A one-second tick
 * refreshes the shrink countdown text.
 */
using Holoville.HOTween;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 毒气圈管理
/// </summary>
public class PoisonRingManager : Singleton<PoisonRingManager>
{
    public int maxRing;

    public Vector3 bigDotPos;
    public Vector3 smallDotPos;
    /// <summary>
    /// Indexed by curRing - 1, so each list needs at least maxRing - 1 entries.
    /// </summary>
    public List<Vector3> bigPosList = new List<Vector3>();
    public List<Vector3> smallPosList = new List<Vector3>();
    public PoisonRingInfoData bigRingInfoData;
    public PoisonRingInfoData smallRingInfoData;

    public float CurScale
    {
        get
        {
            if (bPosSpr != null)
            {
                // The big marker's uniform scale is set to the ring radius and tweened with it, so
                // this reads the current radius, or 0 when there is no marker.
                return bPosSpr.transform.localScale.x;
            }
            return 0;
        }
    }


    /// <summary>
    /// 开始与剩余的 差距距离
    /// </summary>
    private float distance;
    /// <summary>
    /// Starts at 1, and SetRingDot increments it, so after each ResetData it points at the next
    /// pair of rings to load.
    /// </summary>
    private int curRing = 1;
    public bool isRunning;

    //本环开始时间
    private float elapsedTime;

    //秒计时
    private float secondTime;

    private int ringReadyMoveTime;
    private bool isMove;

    public GameObject bPosSpr;
    public GameObject sPosSpr;

    //距离安全区距离
    public UnityEngine.UI.Text distanceText;
    //安全区还有读数
    public UnityEngine.UI.Text shrinkText;

    // Use this for initialization
    void Start()
    {
    }

    //开始毒气圈
    public void StartPoisonRing()
    {
        maxRing = Singleton<DataManager>.Instance.poisonRingInfoList.MaxRing;

        //开始刷新
        ResetData();
    }

    //设置新一环的 打算数据
    private void ResetData()
    {
        // With maxRing 3, transitions 1→2 and 2→3 play, and the third call only hides the small
        // marker. isRunning stays true, so the countdown text keeps ticking.
        if (curRing == maxRing)
        {
            sPosSpr.gameObject.SetActive(false);
            return;
        }

        elapsedTime = 0;
        bigRingInfoData = Singleton<DataManager>.Instance.poisonRingInfoList.GetPoisonRingInfoById(curRing);
        smallRingInfoData = Singleton<DataManager>.Instance.poisonRingInfoList.GetPoisonRingInfoById(curRing + 1);

        ringReadyMoveTime = bigRingInfoData.motionlessTime;

        distance = bigRingInfoData.radius - smallRingInfoData.radius;



        bigDotPos =bigPosList[curRing-1]; 
        smallDotPos = smallPosList[curRing-1];
        SetRingDot();
        GameMain.Instance.SetGrassPosSlots(smallDotPos, smallRingInfoData.radius);
        foreach (AIActor ai in GameMain.Instance.aiActorDict.Values)
        {
            // Each new ring flags every AI to check the poison zone again.
            ai.isCheckPoison = true;
        }
    }

    //计算距离安全区 距离
    public void RefreshPoisonDistanceInfo(Vector3 playerPos)
    {
        if (isRunning)
        {
            // Gives the distance to the safe circle's edge, truncated and floored at 0: 130 units
            // from the center with radius 100 shows 30.
            int dis = (int)(Vector3.Distance(playerPos, sPosSpr.transform.position) - smallRingInfoData.radius);
            distanceText.text = (dis <= 0 ? 0 : dis) + "";
        }
    }

    //刷新毒气圈读秒
    private void RefreshPoisonCountDownInfo()
    {
        // Starts at motionlessTime, and SetRingDot calls this once right away, so a 10 s wait
        // first shows 9. Once the value is negative, the second localized message is shown
        // instead.
        ringReadyMoveTime--;
        if (ringReadyMoveTime >= 0)
        {
            shrinkText.text = string.Format(EldaTec.Localization.Get("IDS_DES_RESTRICTING_1"), ringReadyMoveTime);
        }
        else {
            shrinkText.text = EldaTec.Localization.Get("IDS_DES_RESTRICTING_2");
        }
    }

    /// <summary>
    /// 刷新安全卷数据
    /// </summary>
    public void SetRingDot()
    {
        if (!bPosSpr.gameObject.activeSelf)
        {
            bPosSpr.gameObject.SetActive(true);
        }

        if (!sPosSpr.gameObject.activeSelf)
        {
            sPosSpr.gameObject.SetActive(true);
        }

        isMove = false;
        isRunning = true;

        RefreshPoisonCountDownInfo();

        bPosSpr.transform.position = bigDotPos;
        bPosSpr.transform.localScale = new Vector3(bigRingInfoData.radius, bigRingInfoData.radius, bigRingInfoData.radius);

        sPosSpr.transform.position = smallDotPos;
        sPosSpr.transform.localScale = new Vector3(smallRingInfoData.radius, smallRingInfoData.radius, smallRingInfoData.radius);
        GameMain.Instance.smallMap.SetRingDot(smallDotPos, bigDotPos, smallRingInfoData.radius, bigRingInfoData.radius);

        curRing++;
    }

    // Update is called once per frame
    void Update()
    {
        if (isRunning)
        {
            elapsedTime += Time.deltaTime;
            if (!isMove)
            {
                if (elapsedTime >= bigRingInfoData.motionlessTime)
                {
                    isMove = true;
                    Moving();
                    Scaling();
                }
            }

            secondTime += Time.deltaTime;
            if (secondTime >= 1)
            {
                // Subtracting 1 instead of zeroing keeps the leftover fraction, so the ticks don't
                // drift on uneven frames.
                secondTime -= 1;
                RefreshPoisonCountDownInfo();
            }
        }
    }


    private void Moving()
    {
        HOTween.Init();
        TweenParms tp = new TweenParms();
        tp.Prop("position", smallDotPos);
        tp.Ease(EaseType.Linear);
        HOTween.To(bPosSpr.transform, bigRingInfoData.mobileTime, tp);
    }

    private void Scaling()
    {
        HOTween.Init();
        TweenParms tp = new TweenParms();
        tp.Prop("localScale", new Vector3(smallRingInfoData.radius, smallRingInfoData.radius, smallRingInfoData.radius));
        tp.Ease(EaseType.Linear);
        // Only the scale tween has OnComplete; both tweens share mobileTime, so the position has
        // also arrived when the next ring starts.
        tp.OnComplete(OnArrive);
        HOTween.To(bPosSpr.transform, bigRingInfoData.mobileTime, tp);
    }

    private void OnArrive()
    {

        Debug.Log("big pos x:" + bPosSpr.transform.position.x + ",y:" + bPosSpr.transform.position.y + ",z:" + bPosSpr.transform.position.z);
        ResetData();
    }
}
