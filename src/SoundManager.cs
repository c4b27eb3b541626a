/*
 * Plays music on the single bgm source and effects on a growing list of extra AudioSource
 * components, finding clips by name in a dictionary that Awake builds from arrClip. Effects are
 * skipped while the SFX preference is off, but music is not. isBGMPaused records the pause state
 * so that ChangeBGM can swap tracks without unpausing.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 배경음과 효과음 재생. 클립은 이름으로 찾는다.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource bgm;
    public AudioClip[] arrClip;

    private Dictionary<string, AudioClip> dicClip;
    private List<AudioSource> listEffect = new List<AudioSource>();
    private bool isBGMPaused;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        dicClip = new Dictionary<string, AudioClip>();
        for (int i = 0; i < arrClip.Length; i++)
        {
            // When two clips share a name, the later one in arrClip wins.
            dicClip[arrClip[i].name] = arrClip[i];
        }
    }

    /// <summary>
    /// 효과음 재생. SFX 옵션이 꺼져 있으면 재생하지 않는다.
    /// </summary>
    public void Play(string name, bool loop = false, float volume = 1f, float pitch = 1f)
    {
        AudioClip clip;
        if (!ObscuredPrefs.GetBool("SFX", true) || !dicClip.TryGetValue(name, out clip))
        {
            return;
        }

        // An idle source is reused; a new one is added only when all are busy, so the list grows
        // to the largest number of effects heard at once and never shrinks.
        AudioSource source = listEffect.Find(s => !s.isPlaying);
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            listEffect.Add(source);
        }
        source.clip = clip;
        source.loop = loop;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
    }

    /// <summary>
    /// prefix 로 시작하는 클립 중 하나를 재생
    /// </summary>
    public void PlayRandom(string prefix, bool loop)
    {
        // Scans arrClip rather than the dictionary, then plays the pick by name, so for a
        // duplicated name Play gets the dictionary's clip; the int Range excludes Count, so every
        // index is valid.
        List<AudioClip> list = new List<AudioClip>(arrClip).FindAll(c => c.name.StartsWith(prefix));
        if (list.Count > 0)
        {
            Play(list[Random.Range(0, list.Count)].name, loop);
        }
    }

    /// <summary>
    /// 같은 클립이 재생중이면 다시 재생하지 않는다
    /// </summary>
    public void PlayOnlyOnce(string name, bool loop = false)
    {
        if (listEffect.Exists(s => s.isPlaying && s.clip.name == name))
        {
            return;
        }
        Play(name, loop);
    }

    public void PlayBGM(string name)
    {
        AudioClip clip;
        if (!dicClip.TryGetValue(name, out clip))
        {
            return;
        }
        bgm.clip = clip;
        bgm.loop = true;
        bgm.Play();
        isBGMPaused = false;
    }

    /// <summary>
    /// 배경음 교체. 일시정지 상태였으면 일시정지를 유지한다.
    /// </summary>
    public void ChangeBGM(string name)
    {
        // Read before PlayBGM, which clears the flag.
        bool isPaused = isBGMPaused;
        PlayBGM(name);
        if (isPaused)
        {
            PauseBGM();
        }
    }

    public void PauseBGM()
    {
        bgm.Pause();
        isBGMPaused = true;
    }

    public void ResumeBGM()
    {
        bgm.UnPause();
        isBGMPaused = false;
    }

    public void StopBGM()
    {
        bgm.Stop();
    }

    public void MuteBGM(bool isMute)
    {
        bgm.mute = isMute;
    }
}
