/*
 * Loads audio clips from Resources on demand, caches them by path and plays them on three
 * AudioSources: background music, general effects and player-run effects. One isCanPlay flag,
 * restored from PlayerPrefs in Start and changed by OffAllSFX and OnAllSFX, gates every load and
 * play call, background music included, while pause and stop always act. The Play methods only
 * play clips already cached, so callers use a GenerateAndPlay method or call GenerateAudioClip
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 声音管理器负责声音的加载，声音的播放，声音的删除操作
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    public AudioSource bgAudioSource;
    public AudioSource sfxAudioSource;
    public AudioSource sfxAudioPlayerRunSource;

    /// <summary>
    /// 声音字典
    /// </summary>
    Dictionary<string, AudioClip> _soundDict = new Dictionary<string, AudioClip>();

    public bool isCanPlay = true;

  void Start()
    {
        // A missing pref defaults to 1, so sound starts enabled.
        isCanPlay = PlayerPrefs.GetInt(PrefsKey.sound_sfx, 1) == 1 ? true : false;
    }

    /// <summary>
    /// 生成声音对象并加载声音文件到内存，存入字典，当存在字典时则不会再次生成。
    /// @_@副作用，生成对象并存入字典
    /// </summary>
    /// <param name="audioName">声音文件名称/</param>
    public void GenerateAudioClip(string audioName)
    {
        if (!isCanPlay)
            return;
        //防止输入空字符串导致unity加载卡死。
        if (audioName == string.Empty)
            return;

        // Each path is loaded once; Resources.Load returns null for an unknown path and that null
        // is cached too, so the path is never retried.
        if (!_soundDict.ContainsKey(audioName))
        {
            AudioClip audioClip = (AudioClip)Resources.Load(audioName, typeof(AudioClip));
            // Add cannot hit a duplicate key because of the ContainsKey check above.
            _soundDict.Add(audioName, audioClip);
        }
    }

    /// <summary>
    /// 生成声音对象以及播放声音（前提是没有这个声音）。
    /// @_@副作用，生成声音对象并播放声音。
    /// </summary>
    /// <param name="audioName">声音文件名称。</param>
    public void GenerateAndPlayAuidoBGM(string audioName)
    {
        if (!isCanPlay)
            return;

        //防止输入空字符串导致unity加载卡死。
        if (audioName == string.Empty)
            return;

        GenerateAudioClip(audioName);

        // Plays even when the clip was already cached, restarting the background track.
        PlayAuidoBGM(audioName);
    }

    /// <summary>
    /// 播放背景音乐，要求已经在字典中，否则无效。
    /// </summary>
    /// <param name="audioName"></param>
    public void PlayAuidoBGM(string audioName)
    {
        if (!isCanPlay)
            return;

        //防止输入空字符串导致unity加载卡死。
        if (audioName == string.Empty)
            return;

        if (_soundDict.ContainsKey(audioName))
        {
            // Assigning a new clip replaces whatever this source was playing; each source plays
            // one clip at a time.
            bgAudioSource.clip = _soundDict[audioName];
			bgAudioSource.Play();
        }
    }

    /// <summary>
    /// 背景音乐暂停
    /// </summary>
    public void PauseAudioBGM()
    {
		// Not gated by isCanPlay, so pausing works even with sound turned off.
		bgAudioSource.Pause();
    }

    /// <summary>
    /// 背景音乐停止
    /// </summary>
    public void StopAuioBGM()
    {
		bgAudioSource.Stop();
    }


    /// <summary>
    /// 生成声音对象以及播放声音（前提是没有这个声音）。
    /// @_@副作用，生成声音对象并播放声音。
    /// </summary>
    /// <param name="audioName">声音文件名称。</param>
    public void GenerateAndPlayAuidoSFX(string audioName)
    {
        if (!isCanPlay)
            return;

        //防止输入空字符串导致unity加载卡死。
        if (audioName == string.Empty)
            return;

        GenerateAudioClip(audioName);

        PlayAudioSFX(audioName);
    }

    /// <summary>
    /// 播放音效，要求已经在字典中，否则无效。
    /// </summary>
    /// <param name="audioName"></param>
    public void PlayAudioSFX(string audioName)
    {
        if (!isCanPlay)
            return;

        //防止输入空字符串导致unity加载卡死。
        if (audioName == string.Empty)
            return;

        if (_soundDict.ContainsKey(audioName))
        {
            // All general effects share this one source, so a new effect cuts off the previous
            // one.
            sfxAudioSource.clip = _soundDict[audioName];
            sfxAudioSource.Play();
        }
    }

    /// <summary>
    /// 音效暂停
    /// </summary>
    public void PauseAuidoSFX()
    {
        sfxAudioSource.Pause();
    }

    /// <summary>
    /// 音效停止
    /// </summary>
    public void StopAudioSFX()
    {
        sfxAudioSource.Stop();
    }

    /// <summary>
    /// 生成声音对象以及播放声音（前提是没有这个声音）。
    /// @_@副作用，生成声音对象并播放声音。
    /// </summary>
    /// <param name="audioName">声音文件名称。</param>
    public void GenerateAndPlayAuidoPlayerRunSFX(string audioName)
    {
        if (!isCanPlay)
            return;

        //防止输入空字符串导致unity加载卡死。
        if (audioName == string.Empty)
            return;

        GenerateAudioClip(audioName);

        PlayAudioPlayerRunSFX(audioName);
    }

    /// <summary>
    /// 播放玩家跑动音效，要求已经在字典中，否则无效。
    /// </summary>
    /// <param name="audioName"></param>
    public void PlayAudioPlayerRunSFX(string audioName)
    {
        if (!isCanPlay)
            return;

        //防止输入空字符串导致unity加载卡死。
        if (audioName == string.Empty)
            return;

        if (_soundDict.ContainsKey(audioName))
        {
            // A separate source keeps the run sound from being cut off by effects played through
            // PlayAudioSFX.
            sfxAudioPlayerRunSource.clip = _soundDict[audioName];
            sfxAudioPlayerRunSource.Play();
        }
    }

    /// <summary>
    /// 音效暂停
    /// </summary>
    public void PauseAuidoPlayerRunSFX()
    {
        sfxAudioPlayerRunSource.Pause();
    }

    /// <summary>
    /// 音效停止
    /// </summary>
    public void StopAudioPlayerRunSFX()
    {
        sfxAudioPlayerRunSource.Stop();
    }

    /// <summary>
    /// 关闭所有的音效
    /// </summary>
    public void OffAllSFX()
    {
        // The choice is saved before both effect sources are stopped; background music keeps
        // playing here, but further BGM play calls are blocked by isCanPlay.
        PlayerPrefs.SetInt(PrefsKey.sound_sfx, 0);
        isCanPlay = false;
        StopAudioSFX();
        StopAudioPlayerRunSFX();
    }

    /// <summary>
    /// 开启所有音效
    /// </summary>
    public void OnAllSFX()
    {
        // Only re-allows playback; nothing paused or stopped earlier is resumed.
        PlayerPrefs.SetInt(PrefsKey.sound_sfx, 1);
        isCanPlay = true;
    }
}
