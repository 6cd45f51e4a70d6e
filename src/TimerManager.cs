/*
 * Raises OnTimerBySecond once for every real second that passes, for countdowns such as the
 * rewarded-video cooldowns.
 */
using UnityEngine;

public class TimerManager : Singleton<TimerManager>
{
    public event CommonDelegate.DelegateVoid_Void OnTimerBySecond;

    float _elapsed;

    void Update()
    {
        _elapsed += Time.unscaledDeltaTime;
        while (_elapsed >= 1f)
        {
            _elapsed -= 1f;
            if (OnTimerBySecond != null)
            {
                OnTimerBySecond();
            }
        }
    }
}
