/*
 * Shows a gold amount, for example 50 as "X50". On OK it hides the shared background canvas, calls
 * the stored callback with ID_OK and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGetGold : MonoBehaviour
{
    public Text goldLabel;

    public UIMessageBox.OnClickCallback buttonClicked;

    // Use this for initialization
    void Start()
    {
       
    }

    public void InitData(int gold,UIMessageBox.OnClickCallback callback)
    {
        goldLabel.text = "X" + gold.ToString();
        buttonClicked = callback;
    }

    public void OkOnClick()
    {
        Singleton<UIMessageBox>.Instance.getGoldBGCanvas.SetActive(false);
        if (buttonClicked != null)
        {
            buttonClicked(ID_BUTTON.ID_OK);
        }
        Destroy(gameObject);
        // Destroy is deferred to the end of the frame, so this line still runs and the callback
        // cannot fire twice.
        buttonClicked = null;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
