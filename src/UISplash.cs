/*
 * Shows the splash logo, switching to the Chinese texture for any Chinese system language, then
 * loads the pre-boot scene after two seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class UISplash : MonoBehaviour 
{
    public UITexture logo;

	void Start () 
    {
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified ||
            Application.systemLanguage == SystemLanguage.ChineseTraditional ||
            Application.systemLanguage == SystemLanguage.Chinese)
        {
            logo.mainTexture = Resources.Load<Texture>(Const.splash_logo_cn);
        }
        StartCoroutine(SplashOver());
	}
	
    IEnumerator SplashOver()
    {
        yield return new WaitForSeconds(2);
        // LoadScene replaces the current scene, ending the splash.
        SceneManager.LoadScene(Const.ScenePreBoot);
    }

	void Update () {
	
	}
}
