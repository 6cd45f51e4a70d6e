/*
 * Hooks an NGUI click on btnGoogle that opens the URL held in ServerManager.s_forceUpdateUrl, the
 * single action of the update prompt.
 */
using UnityEngine;

public class UIVersionUpdate : MonoBehaviour
{
    public GameObject btnGoogle;
    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(btnGoogle).onClick = OnGoogleClick;
    }
    void OnGoogleClick(GameObject go)
    {
        Application.OpenURL(ServerManager.s_forceUpdateUrl);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
