using UnityEngine.UI;
using UnityEngine;

public class GameResultRankInfoItem : MonoBehaviour {
    public Text prvRankText;
    public Text curRankText;
    public Text titleText;

    // Use this for initialization
    void Start () {
	
	}

    public void InitRankInfoItem(string rankName,int prvRank,int curRank)
    {
        titleText.text = rankName;
        prvRankText.text = prvRank == 0 ? "-" : prvRank.ToString();
        curRankText.text = curRank.ToString();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
