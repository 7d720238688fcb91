/*
 * Plays a game's sound effects and background music through Unity AudioSource components. Clips
 * are loaded once by preloadResources from the Config sound list, and each BeanSound supplies the
 * volume. Each looped effect gets its own source, keyed by name in allLoopedSounds, while
 * overlapping one-shots share a single source. Update advances per-frame fades for looped effects
 * and the crossfade to a queued background track. On/off flags and volume scales gate and scale
 * the play calls. preloadResources must run before any play call, because clips are looked up by
 * name with no fallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager_JW : MonoBehaviour {


    /// <summary>
    /// Set in Awake, so getInstance returns null until then, and the most recently awakened
    /// instance wins.
    /// </summary>
    static SoundManager_JW INSTANCE = null;


    public InitialSoundManagerFinishMessageDelegate inifinishDele;

    //声音参数设置
    float soundVolumn;
    float musicVolumn;
    bool isSoundOn;
    bool isMusicOn;
    BeanSound bgMusicConf;


    //声音容器
    Dictionary<string, AudioSource> allLoopedSounds = new Dictionary<string, AudioSource>();

    Dictionary<string, AudioClip> allClips = new Dictionary<string, AudioClip>();

    AudioSource musicSource;
    AudioSource oneShotSource;
    public AudioMixer musicMixer;



    public string/*name*/ currentEffectName;

    public float minSoundSpeed = 0.75f;
    public float maxSoundSpeed = 2.0f;


    string bgMusicName;//当前播放的音乐名字
    /// <summary>
    /// Playback position where background music resumes; stopBgMusic saves it and playBgMusic
    /// resets it when newBegin is true.
    /// </summary>
    float tempTime;

    //loop sound fadein and fadeout
    List<string> fadeOutSounds = new List<string>();
    List<string> fadeInSounds = new List<string>();
    /// <summary>
    /// Non-null while a crossfade in Update is pending; cleared once the new track has ramped back
    /// up to its configured volume.
    /// </summary>
    string nextBgMusic;//下一首音乐的名字

    public static SoundManager_JW getInstance () {
        return INSTANCE;
    }

    void Awake () {
        INSTANCE = this;

        this.isMusicOn = this.isSoundOn = true;
        this.musicVolumn = 0.6f;
        this.soundVolumn = 1f;

        musicSource = this.gameObject.AddComponent < AudioSource>();
        oneShotSource = this.gameObject.AddComponent < AudioSource>();



    }

    /**
	 * 为了方便特效的添加 不要新建播放器 使用现有的背景音源做修改
	 * 
	 * 搭配timeScale==0 
	 * pitch会降低
	 * */
    public void changeSoundSpeed (float spd) {

        // With spd 2 the mixer pitch doubles and the shift is 0.5, so playback runs faster at the
        // original pitch; both exposed parameter names must exist on musicMixer.
        musicMixer.SetFloat("MasterPitch", spd); // pitch 变速
        musicMixer.SetFloat("PitchShift", 1 / spd); // pitch 回正
    }

    public void resetSoundSpeed () {

        musicMixer.SetFloat("MasterPitch", 1); // pitch 变速
        musicMixer.SetFloat("PitchShift", 1 / 1); // pitch 回正
    }

    /**
	 * 这个在第一帧执行 预加加载声音资源
	 * */
    public void preloadResources () {



        // A file "bgm.mp3" loads from "soundandmusic/bgm", the part before the first dot; a
        // missing asset is stored as null, and a duplicate sound name makes Dictionary.Add throw.
        foreach (BeanSound beanSound in Config.getInstance().sounds) {
            NSMutableArray sep = beanSound.file.componentsSeparatedByString(".");
            String url ="soundandmusic/"+ sep.objectAtIndex(0);

            var clip = Resources.Load(url) as AudioClip;
            this.allClips.Add(beanSound.name, clip);
        }


        // The delegate is told only after every clip is in allClips, so it may start playback
        // right away.
        if (this.inifinishDele != null) {
            inifinishDele.iniSoundManagerFinish(this);
        }
    }



    public void playLoopedSound (String name) {
        playLoopedSound_willStop(name, false);
    }

    //willStopOld:true 播放新的 就会把原来的覆盖
    //willStopOld:false 播放新的 就会丢弃 呈现播放并未停留的假象
    public void playLoopedSound_willStop (String name, bool willStopOld) {





        if (this.isSoundOn == false
			|| name.isEqualToString("0")
			|| name.isEqualToString(String.Empty)) {
            return;
        }

        BeanSound beanSound = (BeanSound)Config.getInstance().soundsNameDic.objectForKey(name);

        if (beanSound == null) {
            return;
        }

        // With willStopOld false, the running instance is kept and the new request is dropped, so
        // at most one looped source exists per name.
        if (allLoopedSounds.ContainsKey(name)) {

            AudioSource source = allLoopedSounds[name];
            if (willStopOld) {

                source.Stop();
                allLoopedSounds.Remove(name);
                Destroy(source);
            } else {
                return;
            }
        }





        // Volume is the global effect scale times the per-sound value, e.g. 1 × 0.5 = 0.5.
        var newPlayer = playSingletonSound(name, true, this.soundVolumn * beanSound.volumn);


        allLoopedSounds.Add(name, newPlayer);
    }


    //让音效慢慢结束
    public void fadeOutLoopedSound (String name) {


        if (name == null || name.isEqualToString(String.Empty)) {
            return;
        }

        if (!allLoopedSounds.ContainsKey(name)) {
            return;
        }


        // Removing the name from the other list keeps Update from raising and lowering the same
        // source in one frame.
        if (fadeInSounds.Contains(name)) {
            fadeInSounds.Remove(name);
        }

        if (!fadeOutSounds.Contains(name)) {
            fadeOutSounds.Add(name);
        }
    }

    //让音效渐渐出现
    public void fadeInLoopedSound (String name) {


        if (name == null || name.isEqualToString(String.Empty)) {
            return;
        }

        if (!allLoopedSounds.ContainsKey(name)) {
            return;
        }

        if (fadeOutSounds.Contains(name)) {
            fadeOutSounds.Remove(name);
        }

        // Starting near silence gives Update a ramp of 0.003 per frame, about 330 frames up to a
        // target of 1.0.
        allLoopedSounds[name].volume = 0.01f;//这里减少一次配置查询

        if (!fadeInSounds.Contains(name)) {
            fadeInSounds.Add(name);
        }

    }



    //处理 fade in fade out事件
    void Update () {

        // Iterating over a copy lets the loop remove finished names from the real list without
        // breaking the foreach.
        List<string> tempFadeouts=new List<string>(this.fadeOutSounds);

        foreach (var item in tempFadeouts) {
            if (allLoopedSounds.ContainsKey(item)) {

                AudioSource source = allLoopedSounds[item];
                // At 0.002 per frame, a source at 0.6 reaches the stop threshold after about 300
                // frames and is then destroyed.
                if (source.volume <= 0.003f) {
                    this.stopLoopedSound(item);
                    fadeOutSounds.Remove(item);

                } else {
                    source.volume -= 0.002f;
                }


            } else {
                fadeOutSounds.Remove(item);
            }

        }

        tempFadeouts=new List<string>(this.fadeInSounds);

        foreach (var item in tempFadeouts) {
            if (allLoopedSounds.ContainsKey(item)) {

                AudioSource source = allLoopedSounds[item];

                BeanSound beanSound = (BeanSound)Config.getInstance().soundsNameDic.objectForKey(item);
                // Fade-in ends once the configured volume times the current effect scale is
                // reached.
                if (source.volume >= beanSound.volumn * this.soundVolumn) {

                    fadeInSounds.Remove(item);

                } else {
                    source.volume += 0.003f;
                }


            } else {
                fadeInSounds.Remove(item);
            }

        }





        if (this.nextBgMusic != null) {
            if (!bgMusicName.isEqualToString(this.nextBgMusic)) {

                // The old track drops 0.001 per frame until it is nearly silent, then the new one
                // starts from the beginning at 0.003 and rises in the branch below. If playBgMusic
                // returns early, bgMusicName stays different, and the source is held near 0.003
                // with nextBgMusic never cleared.
                if (this.musicSource.volume >= 0.003f) {
                    this.musicSource.volume -= 0.001f;
                } else {
                    this.playBgMusic(nextBgMusic, true);
                    this.musicSource.volume = 0.003f;
                }

            } else {

                //渐进回正常音量
                BeanSound beanSound = (BeanSound)Config.getInstance().soundsNameDic.objectForKey(nextBgMusic);
                if (this.musicSource.volume <= beanSound.volumn * this.musicVolumn) {
                    this.musicSource.volume += 0.001f;
                } else {
                    this.nextBgMusic = null;
                }

            }
        }
    }


    public void applyMusicAudioMixer (string name, float dur) {
        currentEffectName = name;
        // The name must match at least one group, otherwise indexing the empty result throws; the
        // "end" snapshot is then reached over dur seconds.
        musicSource.outputAudioMixerGroup = musicMixer.FindMatchingGroups(name)[0];
        musicMixer.FindSnapshot("end").TransitionTo(dur);
    }

    public void iniAudioMixer (string name) {
        currentEffectName = name;
        musicSource.outputAudioMixerGroup = musicMixer.FindMatchingGroups(name)[0];
        // Jumps straight to the "start" snapshot, with no transition time.
        musicMixer.FindSnapshot("start").TransitionTo(0f);
    }


    public void disableMusicMixer (float dur) {

        currentEffectName = null;
        if (this.musicSource.outputAudioMixerGroup == null)
            return;

        // Reverts the mixer that owns the current group to "start" but leaves the source routed
        // through that group.
        AudioMixer audioMinxer = musicSource.outputAudioMixerGroup.audioMixer;
        audioMinxer.FindSnapshot("start").TransitionTo(dur);
    }



    AudioSource playSingletonSound (String name, bool loop, float vol) {

        // Each call adds a new component, so every concurrent effect gets its own source.
        var audioSource = this.gameObject.AddComponent < AudioSource>();
        audioSource.clip = allClips[name];
        audioSource.loop = loop;
        audioSource.volume = vol;


        audioSource.Play();

        if (loop == false) {
            // A non-looping source removes itself just before its clip ends; looping sources stay
            // until they are stopped.
            StartCoroutine(removeSingletonSound(audioSource, audioSource.clip.length - 0.01f));
        }

        return audioSource;
    }

    IEnumerator removeSingletonSound (AudioSource source, float delayTime) {

        yield return new WaitForSeconds(delayTime);


        source.Stop();



        if (this.allLoopedSounds.ContainsKey(this.name)) {
            this.allLoopedSounds.Remove(this.name);
        }

        Destroy(source);
    }



    //停止循环音效
    public void stopLoopedSound (String name) {

        if (allLoopedSounds.ContainsKey(name)) {

            AudioSource source = allLoopedSounds[name];
            source.Stop();
            allLoopedSounds.Remove(name);
            Destroy(source);
        }

    }

    //只有这种音效 能难叠加
    public void playConcurrent (String name) {
        if (isSoundOn == false
			|| name.isEqualToString("0")
			|| name.isEqualToString(String.Empty)) {
            return;
        }

        BeanSound beanSound = (BeanSound)Config.getInstance().soundsNameDic.objectForKey(name);

        if (beanSound == null) {
            return;
        }
        // PlayOneShot on the shared source lets repeated calls overlap instead of cutting each
        // other off.
        oneShotSource.PlayOneShot(allClips[name], beanSound.volumn * soundVolumn);
    }

    /**
	 *  渐进 默认大安装 update来执行
	 * @param name
	 */
    public void playBgMusic (String name_L, bool newBegin) {

        if (this.isMusicOn == false
			|| name_L.isEqualToString("0")
			|| name_L.isEqualToString(String.Empty)) {
            return;
        }

        BeanSound beanSound = (BeanSound)Config.getInstance().soundsNameDic.objectForKey(name_L);


        if (beanSound == null) {
            return;
        }



        // With newBegin false, the track resumes at the position stopBgMusic saved.
        if (newBegin) {
            tempTime = 0;
        }

        bgMusicName = name_L;
        musicSource.Stop();

        musicSource.clip = allClips[name_L];


        // With a config volume of 0.8 and a music scale of 0.6, the source plays at 0.48.
        musicSource.volume = beanSound.volumn * musicVolumn;

        musicSource.time = tempTime;
        musicSource.Play();

        musicSource.loop = true;//和具体代码执行无关
        // Kept so setMusicVolumn can rescale the playing track immediately.
        bgMusicConf = beanSound;
    }


    // 空字符串会播暂停音乐的行为
    public void changeBgMusic (String name) {
        // The same track is never restarted; any other name is only queued here, and Update
        // carries out the crossfade.
        if (bgMusicName.isEqualToString(name)) {
            return;
        }

        this.nextBgMusic = name;
    }


    /**
	 * 禁用游戏里的所有声音
	 * */
    public void disableSoundComp () {

        // Returns early if already disabled or if no music has ever been played. Looped effects
        // are destroyed here, so restoring brings back only the music.
        if (this.musicSource.mute || this.bgMusicName == null) {
            return;
        }

        Debug.Log("XQW :disable sound!");

        this.stopBgMusic();
        this.oneShotSource.Stop();
        this.stopAllLoopedSounds();


        this.musicSource.mute = true;
        this.oneShotSource.mute = true;


        this.musicSource.enabled = false;
        this.oneShotSource.enabled = false;


        if (Camera.main != null && Camera.main.GetComponent < AudioListener>() != null) {
            Camera.main.GetComponent < AudioListener>().enabled = false;
        }

    }
    /**
	 * 稍后恢复在游戏里的声音
	 * 主要避免和第三方库有冲突状况 删除声音播放器引起的游戏bug
	 * */
    public void tryToRestoreSound () {
        // Runs only after disableSoundComp has muted the music source.
        if (this.musicSource.mute == false || this.bgMusicName == null) {
            return;
        }

        Debug.Log("XQW :resmue sound!");

        this.musicSource.enabled = true;
        this.oneShotSource.enabled = true;

        if (Camera.main != null && Camera.main.GetComponent < AudioListener>() != null) {
            Camera.main.GetComponent < AudioListener>().enabled = true;
        }

        BeanSound beanSound = (BeanSound)Config.getInstance().soundsNameDic.objectForKey(bgMusicName);


        this.musicSource.mute = false;
        this.musicSource.volume = 1;
        this.musicSource.volume = beanSound.volumn * musicVolumn;

        this.oneShotSource.mute = false;
        this.oneShotSource.volume = 1 * soundVolumn;

        // Resumes from the saved position, then stops again if music was switched off in the
        // meantime.
        this.playBgMusic(this.bgMusicName, false);


        if (!this.isMusicOn) {
            this.stopBgMusic();
        }


    }

    //暂停音乐
    public void stopBgMusic () {
        if (musicSource.isPlaying) {
            // The position is saved only while playing, so a second stop keeps the first saved
            // time.
            tempTime = musicSource.time;
            musicSource.Stop();
        }
    }

    public void setSoundVolumn (float soundVolumnLocal) {
        // Applies only to effects started afterwards and to fade-in targets; already playing
        // looped sources keep their volume.
        soundVolumn = soundVolumnLocal;
    }
    public void setMusicVolumn (float musicVolumnLocal) {
        musicVolumn = musicVolumnLocal;
        if (this.bgMusicConf != null) {
            musicSource.volume = this.musicVolumn * this.bgMusicConf.volumn;
        }
    }

    //停止所有循环声音
    public void stopAllLoopedSounds () {

        foreach (var item in allLoopedSounds) {
            item.Value.Stop();
            Destroy(item.Value);
        }


        allLoopedSounds.Clear();
    }


    public void setIsMusicOn (bool isMusicOnLocal) {
        this.isMusicOn = isMusicOnLocal;
        // Switching a flag on restarts nothing; it only stops playback when switched off.
        checkAndStop();
    }
    public void setIsSoundOn (bool isSoundOnLocal) {
        this.isSoundOn = isSoundOnLocal;
        checkAndStop();
    }

    public bool getIsMusicOn () {
        return this.isMusicOn;
    }
    public bool getIsSoundOn () {
        return this.isSoundOn;
    }


    public float getSoundVolmne () {
        return soundVolumn;
    }
    public float getMusicVolmne () {
        return musicVolumn;
    }


    void checkAndStop () {
        if (!this.isMusicOn) {
            this.stopBgMusic();
        }
        if (!this.isSoundOn) {
            this.stopAllLoopedSounds();
        }
    }


    //这是 从外部声明和游戏无关的声音 强制播放接口
    public void playButtonDownSound (string soundName) {

        // Goes through the same on/off flag and name checks as any other effect.
        this.playConcurrent(soundName);
    }

    public void playButtonUpSound (string soundName) {

        this.playConcurrent(soundName);

    }
}
