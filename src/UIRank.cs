using UnityEngine;
using UnityEngine.UI;

public class UIRank : MonoBehaviour {
    public GameObject UIMain;

	// Use this for initialization
	void Start ()
	{
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
    }

    public void InitRankData()
    {
        Debug.Log("1");
    }

    public void ClickCloseButton()
    {
        gameObject.SetActive(false);
        UIMain.SetActive(true);
    }
}
