/*
 * Keeps a single music player that persists across scenes. The first instance survives scene
 * loads, adds its own AudioSource and starts the "bgm1" clip, while any later copy destroys
 * itself. Clips are loaded by name from Resources under Sounds/BGM. PauseBGM records the playback
 * position that ResumeBGM restores.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance; // 单例
    private AudioSource bgmSource;
    private float currentBGMTime; // 記錄當前音樂播放時間

    void Awake()
    {
        // 确保只有一个 AudioManager 实例
        if (Instance != null)
        {
            // A later copy is removed so only the first player keeps running and music is not
            // doubled.
            Destroy(this.gameObject);
            return;
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
            bgmSource = this.gameObject.AddComponent<AudioSource>();//给Audio Source组件赋值
            Instance.PlayBGM("bgm1");//初始bgm
        }
    }

    public void PlayBGM(string name,bool isLoop = true)
    {
        AudioClip clip = Resources.Load<AudioClip>("Sounds/BGM/" + name);
        bgmSource.clip = clip;
        bgmSource.loop = isLoop;
        bgmSource.Play();
    }

    public void PlayEffect(string name)
    {
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Sounds/BGM/" + name), this.transform.position);
    }

    public void PauseBGM()
    {
        if (bgmSource.isPlaying)
        {
            currentBGMTime = bgmSource.time; // 記錄當前播放時間
            bgmSource.Pause();
        }
    }

    public void ResumeBGM()
    {
        if (!bgmSource.isPlaying)
        {
            bgmSource.Play();
            // The position saved by PauseBGM is applied after Play. If PauseBGM never ran, the
            // value is still 0.
            bgmSource.time = currentBGMTime; // 從記錄的時間點繼續播放
        }
    }

    public void RestartBGM(string name)
    {
        bgmSource.Stop(); // 停止當前 BGM
        PlayBGM(name, true); // 重新播放 BGM
    }
}
