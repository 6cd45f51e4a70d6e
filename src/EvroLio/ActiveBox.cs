/*
 * A reward tooltip for the first liveness entry, at index 0. Pointer down fills the first and
 * third slots with an icon and an amount and then shows the panel; pointer up hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using ProtoCode;
using UnityEngine.EventSystems;
namespace EvroLio
{
    public class ActiveBox : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public GameObject award1Des;
        public Image award1Image;
        public Image award2Image;
        public Image award3Image;
        public Text award1Text;
        public Text award2Text;
        public Text award3Text;

        public void OnPointerDown(PointerEventData eventData)
        {
            // Reading dataList[0] requires the liveness list to hold at least one entry before the
            // first press.
            LivenessData data = DataManager.Instance.livenessList.dataList[0];
            award1Image.overrideSprite = (Sprite)Resources.Load("UI/Task/youqitong", typeof(Sprite));
            award1Text.text = data.awardList[1].amount.ToString();

            award3Image.overrideSprite = (Sprite)Resources.Load("UI/Task/jin-bi", typeof(Sprite));
            award3Text.text = data.awardList[0].amount.ToString();

            award1Des.SetActive(true);
        }
        public void OnPointerUp(PointerEventData eventData)
        {
            award1Des.SetActive(false);
        }

    }
}
