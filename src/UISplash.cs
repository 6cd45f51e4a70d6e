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
            Texture t = Resources.Load<Texture>("Logo/Splash_cn");
            logo.mainTexture = t;
        }
        StartCoroutine(SplashOver());
	}
	
    IEnumerator SplashOver()
    {
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("PreBoot");
    }

	void Update () {
	
	}
}
