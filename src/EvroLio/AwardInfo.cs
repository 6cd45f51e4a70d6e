/*
 * A scroller cell that displays one reward: the icon is the Resources sprite at "UI/Task/"
 * followed by the reward's item ID, and the text shows its amount.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;




namespace EvroLio
{
    public class AwardInfo : EnhancedScrollerCellView
    {
        public delegate void TaskInfoDelegate(EnhancedScrollerCellView cell);

        [SerializeField] public Image awardImage;
        public Text awardNumber;

        public void ShowAwardInfo(AwardData awardInfoData)
        {

            string awardImageName = "UI/Task/" + awardInfoData.itemID;
            awardImage.overrideSprite = (Sprite)Resources.Load(awardImageName,typeof(Sprite));

            awardNumber.text = awardInfoData.amount.ToString();

        }

    }
}
