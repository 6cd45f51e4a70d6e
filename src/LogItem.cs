/*
 * Fills the labels of one log row. The LogData overload writes the time, attacker, target, HP
 * before and after, and the skill name in parentheses. The string overload sets only the single
 * free-text label that LogInfo uses.
 */
using UnityEngine;
using UnityEngine.UI;
public class LogItem : MonoBehaviour {
    public UILabel atkName;
    public UILabel htiName;
    public UILabel prvHp;
    public UILabel curHp;
    public UILabel skillName;
    public UILabel timeLabel;
    public UILabel logLabel;

    // Use this for initialization

    public void InitLogItem(LogData data) {
        timeLabel.text = data.time;
        atkName.text = data.atkName;
        htiName.text = data.hitName;
        prvHp.text = data.prvHp.ToString();
        curHp.text = data.curHp.ToString();
        skillName.text = "(" + data.skillName + ")";

    }
    public void InitLogItem(string info) {
        logLabel.text = info;
    }
    void Start() {

    }
    void Update() {

    }
}
