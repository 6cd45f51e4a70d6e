/*
 * Shows a countdown of the remaining wait time, set by InitInfoData and lowered by one each second
 * through TimerManager while the component is enabled and marked open; OnBackClick stops the
 * countdown and invokes CloseLobbyCallback if one is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using EldaTec;
using Object = UnityEngine.Object;

public class UILobby : MonoBehaviour
{
    public Text needWaitTimeText;
    public CommonDelegate.DelegateVoid_Void CloseLobbyCallback;

    private int _waitTime;
    private bool _isOpen;

    // Use this for initialization
    void Start()
    {

    }

    public void InitInfoData(int time)
    {
        _waitTime = time;
        needWaitTimeText.text = string.Format(Localization.Get("IDS_DES_COUNTDOWN"), Utils.GetTimeStr(_waitTime));
        _isOpen = true;
    }

    public void OnBackClick()
    {
        _isOpen = false;
        if (CloseLobbyCallback != null)
        {
            CloseLobbyCallback();
        }
    }

    void OnEnable()
    {

        Singleton<TimerManager>.Instance.OnTimerBySecond += OnTimerBySecond;
    }

    void OnDisable()
    {
        Singleton<TimerManager>.Instance.OnTimerBySecond -= OnTimerBySecond;
    }

    void OnTimerBySecond()
    {
        if (!_isOpen)
        {
            return;
        }
        // The check above ignores ticks before InitInfoData or after the back click; the value
        // stops at zero.
        _waitTime--;
        if (_waitTime <= 0)
        {
            _waitTime = 0;
        }

        needWaitTimeText.text = string.Format(Localization.Get("IDS_DES_COUNTDOWN"), Utils.GetTimeStr(_waitTime));
    }
}
