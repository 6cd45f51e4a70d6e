using UnityEngine;

/// <summary>
/// 声音和音乐触发器
/// </summary>
public class SoundTrigger : MonoBehaviour
{
   /// <summary>
   /// 声音名称
   /// </summary>
   public string audioName;

   /// <summary>
   /// 触发的是背景音乐还是音效
   /// </summary>
   public bool isBgm = true;

   void Start () {
      if (SoundManager.Instance != null)
      {
         if (isBgm)//声音
         {
            SoundManager.Instance.GenerateAndPlayAuidoBGM("Audio/bg/"+audioName);
         }
         else//音效
         {
            SoundManager.Instance.GenerateAndPlayAuidoSFX("Audio/sfx/"+audioName);
         }         
      }
	}
}
