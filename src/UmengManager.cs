/*
 * Forwards app pause, resume and quit to Umeng analytics from a component that survives scene
 * loads.
 */
using UnityEngine;

public class UmengManager : MonoBehaviour {

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void OnApplicationPause(bool isPause) {
        if (isPause)
        {
            Umeng.Analytics.onPause();
        }
        else {
            Umeng.Analytics.onResume();
        }
    }

    void OnApplicationQuit()
    {
        Umeng.Analytics.onKillProcess();
    }

}
