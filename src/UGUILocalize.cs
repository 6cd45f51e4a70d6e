/*
 * Localizes a UGUI Text. The key is looked up through Localization.Get, or the label's own text is
 * used when no key is set, and the result is written back with Addtext appended.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUILocalize : MonoBehaviour
{
    /// <summary>
    /// The localization key.
    /// </summary>
    public string key;
    public string Addtext;

    public string value
    {
        get
        {
            Text lab = GetComponent<Text>();
            return lab != null ? lab.text : null;
        }
        set
        {
            // A null or empty value is ignored, so the label keeps its current text.
            if (!string.IsNullOrEmpty(value))
            {
                MaskableGraphic graphic = GetComponent<MaskableGraphic>();
                Text lab = graphic as Text;

                if (lab != null)
                {
                    lab.text = value;
                }
            }
        }
    }

    bool mStarted = false;

    /// <summary>
    /// On first activation OnEnable runs before Start, so mStarted prevents a second localization.
    /// Later enables refresh the text.
    /// </summary>
    void OnEnable()
    {
        if (mStarted)
        {
            OnLocalize();
        }
    }
    void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    public void OnLocalize()
    {
        if (string.IsNullOrEmpty(key))
        {
            Text lab = GetComponent<Text>();

            if (lab != null)
            {
                // The key is taken from the label only once. Later calls reuse it even after the
                // label shows the translation.
                key = lab.text;
            }
        }

        if (!string.IsNullOrEmpty(key))
        {
            value = EldaTec.Localization.Get(key) + Addtext;
        }
    }
}
