/*
 * Shows one row for each rank category that improved: a nonzero new rank whose stored rank is zero
 * or higher. It then replaces the stored ranks with the new list.
 */
using UnityEngine;
using System.Collections.Generic;
using EldaTec;

public class GameResultRankInfo : MonoBehaviour {
    public List<GameResultRankInfoItem> rankInfoItemList = new List<GameResultRankInfoItem>();
	// Use this for initialization
	void Start () {
	
	}

    public void InitData(int count,List<int> rank)
    {
        string[] rankNameTable = new string[]{"IDS_NAME_RANK_TODAY_CHICKEN", "IDS_NAME_RANK_TODAY_KILL", "IDS_NAME_RANK_WEEK_CHICKEN", "IDS_NAME_RANK_WEEK_KILL" };
        int index = 0;
        for (int i = 0; i < rank.Count; i++)
        {
            if (rank[i] != 0)
            {
                // For example, new 3 against stored 5 qualifies, and stored 0 means no earlier
                // rank. Rows fill in order from index 0, with no gaps for categories that don't
                // qualify.
                if ((PlayerData.Instance.currentRankList[i] != 0 && rank[i] < PlayerData.Instance.currentRankList[i]) || PlayerData.Instance.currentRankList[i] == 0)
                {
                    rankInfoItemList[index].InitRankInfoItem(Localization.Get(rankNameTable[i]), PlayerData.Instance.currentRankList[i], rank[i]);
                    index++;
                }
            }
        }

        // This is assigned after the loop so that every comparison uses the previous result.
        PlayerData.Instance.currentRankList = rank;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
