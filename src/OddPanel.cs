/*
 * Fills a five-slot reward strip from an award list, kept centred. One entry goes to slot 3, three
 * go to slots 2 to 4, and five fill slots 1 to 5. Each slot gets its icon from Resources at
 * UI/Task/ plus the item ID and shows its amount as text. HideAward runs first, so any other
 * count, zero included, leaves every slot hidden.
 */
using ProtoCode;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OddPanel : MonoBehaviour {

    public GameObject award1;
    public GameObject award2;
    public GameObject award3;
    public GameObject award4;
    public GameObject award5;

    public Image ad1Image;
    public Image ad2Image;
    public Image ad3Image;
    public Image ad4Image;
    public Image ad5Image;

    public Text ad1Text;
    public Text ad2Text;
    public Text ad3Text;
    public Text ad4Text;
    public Text ad5Text;

    public void ShowAward(List<AwardData> lt)
    {
        // Hiding first clears slots left on by an earlier call with a larger list.
        HideAward();
        if (lt.Count == 1)
        {
            // A single entry sits in the middle slot.
            ad3Image.overrideSprite = (Sprite)Resources.Load("UI/Task/" + lt[0].itemID, typeof(Sprite));
            ad3Text.text = lt[0].amount.ToString();
            award3.SetActive(true);
        }
        else if (lt.Count == 3)
        {
            // List order sets slot order from left to right, so entry 0 lands in slot 2 here and
            // in slot 1 in the five-entry case.
            ad2Image.overrideSprite = (Sprite)Resources.Load("UI/Task/" + lt[0].itemID, typeof(Sprite));
            ad2Text.text = lt[0].amount.ToString();
            ad3Image.overrideSprite = (Sprite)Resources.Load("UI/Task/" + lt[1].itemID, typeof(Sprite));
            ad3Text.text = lt[1].amount.ToString();
            ad4Image.overrideSprite = (Sprite)Resources.Load("UI/Task/" + lt[2].itemID, typeof(Sprite));
            ad4Text.text = lt[2].amount.ToString();
            award2.SetActive(true);
            award3.SetActive(true);
            award4.SetActive(true);
        }
        else if(lt.Count == 5)
        {
            ad1Image.overrideSprite = (Sprite)Resources.Load("UI/Task/" + lt[0].itemID, typeof(Sprite));
            ad1Text.text = lt[0].amount.ToString();

            ad2Image.overrideSprite = (Sprite)Resources.Load("UI/Task/" + lt[1].itemID, typeof(Sprite));
            ad2Text.text = lt[1].amount.ToString();
            ad3Image.overrideSprite = (Sprite)Resources.Load("UI/Task/" + lt[2].itemID, typeof(Sprite));
            ad3Text.text = lt[2].amount.ToString();
            ad4Image.overrideSprite = (Sprite)Resources.Load("UI/Task/" + lt[3].itemID, typeof(Sprite));
            ad4Text.text = lt[3].amount.ToString();
            ad5Image.overrideSprite = (Sprite)Resources.Load("UI/Task/" + lt[4].itemID, typeof(Sprite));
            ad5Text.text = lt[4].amount.ToString();
            award1.SetActive(true);
            award2.SetActive(true);
            award3.SetActive(true);
            award4.SetActive(true);
            award5.SetActive(true);
        }
    }

    private void HideAward()
    {
        award1.SetActive(false);
        award2.SetActive(false);
        award3.SetActive(false);
        award4.SetActive(false);
        award5.SetActive(false);
    }
}
