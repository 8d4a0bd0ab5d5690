/*
 * Plays, stops, pauses and mutes game sound through fixed channels, one per
 * AudioTypeSource.AudioType, each owning a pool of Unity AudioSource objects parented under a
 * shared root transform. Public AudioManager calls look up the audio table row for an AudioId and
 * pick the channel by that row's AudioType, or use a caller-supplied AudioTypeSource in its place,
 * then forward the request. The channel hands it to one AudioSourceInfo slot, which loads the clip
 * asynchronously, plays it and fades the volume in or out as the row says. Tick has to be called
 * every frame so that finished non-looping clips release their slots.
 */
using System;
using System.Collections;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.Events;

namespace com.bribevex.SDK.Audio
{
    public class AudioManager
    {
        /// <summary>
        /// Length in seconds of every fade-in and fade-out that AudioSourceInfo starts.
        /// </summary>
        private const float FadeTimeInSeconds = 1f;
        private const string RootName = "AudioRoot";
        /// <summary>
        /// Static so that the nested AudioTypeSource constructor can use it as the default parent;
        /// it holds whatever root the latest AudioManager constructor resolved.
        /// </summary>
        private static Transform _rootTransform;
        /// <summary>
        /// Indexed by (int)AudioTypeSource.AudioType; every lookup below casts the enum straight to
        /// an index, so the enum order and this array's order must stay the same.
        /// </summary>
        private readonly AudioTypeSource[] _audioSources;
        /// <summary>
        /// Voice that PlayVoice currently treats as playing; it holds the enum's invalid value when
        /// there is none, and a new request for this same id is ignored.
        /// </summary>
        public VoiceId CurrentPlayVoiceId;

        /// <summary>
        /// Caller-facing groups: Music maps to the Bgm channel and Short to effect channels, with
        /// the exact set chosen in each method below.
        /// </summary>
        public enum AudioSetType
        {
            Music,              //音乐
            Short,              //音效
        }

        /// <summary>
        /// The root has to be resolved before the channels are built, because each AudioTypeSource
        /// constructor parents its GameObjects to _rootTransform.
        /// </summary>
        public AudioManager(Transform rootTransform)
        {
            CurrentPlayVoiceId = TypeUtils.GetEnumInvalid<VoiceId>();
            // An existing child named AudioRoot is reused and a new one is created only when Find
            // returns null, so a second manager on the same parent does not add a second root.
            _rootTransform = rootTransform.Find(RootName);
            if (null == _rootTransform)
            {
                _rootTransform = new GameObject(RootName).transform;
                _rootTransform.parent = rootTransform;
            }
            if (null != ManagerMediator.SceneCamera) 
            {
                GameObjectHelper.TouchComponent<AudioListener>(ManagerMediator.SceneCamera.gameObject);
            }
            //Init AudioSources
            _audioSources = new AudioTypeSource[TypeUtils.GetEnumCount<AudioTypeSource.AudioType>()];
            // One channel per AudioType value, stored at the index equal to that value; for
            // example slot 1 is UI, with 20 pooled sources and Multiply mode.
            for (int i = 0; i < _audioSources.Length; i++)
            {
                _audioSources[i] = new AudioTypeSource((AudioTypeSource.AudioType)i);
            }
        }

        /// <summary>
        /// Passes the frame time to each channel; without these calls, finished non-looping clips
        /// keep their PlayingAudioId and their slots stay busy.
        /// </summary>
        public void Tick(float deltaTimeInSecond)
        {
            for (int i = 0; i < _audioSources.Length; i++)
            {
                if (null != _audioSources[i])
                {
                    _audioSources[i].Tick(deltaTimeInSecond);
                }
            }
        }

        /// <summary>
        /// With no argument, every channel stops at once, destroys its pooled GameObjects and
        /// leaves its slots null; with an argument, only that source is cleared.
        /// </summary>
        public void Clear(AudioTypeSource audioTypeSource = null)
        {
            if (null == audioTypeSource)
            {
                for (int i = 0; i < _audioSources.Length; i++)
                {
                    if (null != _audioSources[i])
                    {
                        _audioSources[i].Clear();
                    }
                }
            }
            else
            {
                audioTypeSource.Clear();
            }
        }

        /// <summary>
        /// Music mutes or unmutes the Bgm channel; Short covers UI, Model and BattleVoice. The flag
        /// is applied to each existing AudioSource and is also kept for clips those channels start
        /// later.
        /// </summary>
        public void SetMute(AudioSetType audioSetType, bool isMute)
        {
            switch (audioSetType)
            {
                case AudioSetType.Music:
                    _audioSources[(int)AudioTypeSource.AudioType.Bgm].Mute = isMute;
                    break;
                case AudioSetType.Short:
                    _audioSources[(int)AudioTypeSource.AudioType.UI].Mute = isMute;
                    _audioSources[(int)AudioTypeSource.AudioType.Model].Mute = isMute;
                    _audioSources[(int)AudioTypeSource.AudioType.BattleVoice].Mute = isMute;
                    break;
            }
        }

        /// <summary>
        /// True when the channel chosen by the audio's table row has a slot whose PlayingAudioId
        /// matches, and that can include a clip that is still loading.
        /// </summary>
        public bool IsPlayAudio(AudioId audioID)
        {
            return IsPlay(audioID);
        }

        /// <summary>
        /// Calls Play without an explicit source, so the AudioType in the table row picks the
        /// channel.
        /// </summary>
        public void PlayAudio(AudioId audioId)
        {
            Play(audioId);
        }

        /// <summary>
        /// 播放Voice
        /// </summary>
        /// <param name="voiceId">角色ID</param>
        /// <param name="delayTime">延迟时间</param>
        public void PlayVoice(VoiceId voiceId,int delayTime=0)
        {
            // The invalid voice id is ignored, and so is the voice already marked current, so the
            // same voice is not started again while it is marked.
            if(voiceId.Equals(TypeUtils.GetEnumInvalid<VoiceId>())
                || CurrentPlayVoiceId.Equals(voiceId))
            {
                return;
            }
            // Reads the voice's table row; a null AudioIds array ends the call before anything
            // plays.
            int[] audioIds = ManagerMediator.DataManager.GetTableData<TableTemplateVoice>((int)voiceId).AudioIds;
            if (null == audioIds)
            {
                return;
            }

            // Range with int arguments excludes the upper bound, so with three ids the index is 0,
            // 1 or 2.
            int random = UnityEngine.Random.Range(0, audioIds.Length);
            PlayAudio((AudioId)audioIds[random]);
            // Tasks grouped under the BattleVoice name are stopped before a new task is queued
            // below under that same name.
            ManagerMediator.TaskQueueManager.StopGroup(AudioTypeSource.AudioType.BattleVoice.ToString());
            // The clip length is only known after an asynchronous load. DelayAction then gets that
            // length, one callback that marks this voice as current and one that resets
            // CurrentPlayVoiceId to invalid. If the load fails, nothing is queued and
            // CurrentPlayVoiceId keeps its old value.
            GetAudioLength((AudioId)audioIds[random], length =>
            {
                ManagerMediator.TaskQueueManager.DelayAction
                (
                    () =>
                    {
                        CurrentPlayVoiceId = voiceId;
                    },
                    () =>
                    {
                        CurrentPlayVoiceId = TypeUtils.GetEnumInvalid<VoiceId>();
                    },
                    length, AudioTypeSource.AudioType.BattleVoice.ToString()
                );
            });
        }

        /// <summary>
        /// Loads the clip at the row's ResourcePath and passes its length in seconds to the
        /// callback; if the load fails or gives a null clip, it logs the path and the callback is
        /// never invoked.
        /// </summary>
        public void GetAudioLength(AudioId audioId, Action<float> audioLengthAction)
        {
            RSimpleResourceLoader<RAudioClipLoader, AudioClip>.Load(ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId).ResourcePath, (isOk, obj) =>
            {
                if (!isOk || null == obj)
                {
                    LogManager.LogError("不能找到音频资源",ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId).ResourcePath);
                    return;
                }

                audioLengthAction(obj.length);
            });
        }

        /// <summary>
        /// The StopAudio, PauseAudio and UnPauseAudio overloads only forward to private methods
        /// that act on a group, on a channel type or on one AudioId.
        /// </summary>
        public void StopAudio(AudioSetType type, AudioTypeSource audioTypeSource = null)
        {
            Stop(type, audioTypeSource);
        }

        public void StopAudio(AudioTypeSource.AudioType type)
        {
            Stop(type);
        }

        public void StopAudio(AudioId audioId, AudioTypeSource audioTypeSource = null)
        {
            Stop(audioId, audioTypeSource);
        }

        public void PauseAudio(AudioSetType type)
        {
            Pause(type);
        }

        public void PauseAudio(AudioTypeSource.AudioType type)
        {
            Pause(type);
        }

        public void PauseAudio(AudioId audioId)
        {
            Pause(audioId);
        }

        public void UnPauseAudio(AudioSetType type)
        {
            UnPause(type);
        }

        public void UnPauseAudio(AudioTypeSource.AudioType type)
        {
            UnPause(type);
        }

        public void UnPauseAudio(AudioId audioId)
        {
            UnPause(audioId);
        }

        /// <summary>
        /// Plays in a caller-supplied source when one is given, and otherwise in the channel named
        /// by the row's AudioType.
        /// </summary>
        private void Play(AudioId audioId, AudioTypeSource audioTypeSource = null)
        {
            // An id with no table row returns quietly, before the row is read.
            if (!ManagerMediator.DataManager.IsTableContainsRow<TableTemplateAudio>((int)audioId))
            {
                return;
            }

            var tableAudio = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId);
            // Rejects an AudioType that falls outside the channel array, and a null channel when
            // no explicit source was passed.
            if ((int)tableAudio.AudioType < 0 || (int)tableAudio.AudioType >= _audioSources.Length || ((null == _audioSources[(int)tableAudio.AudioType]) && (null == audioTypeSource)))
            {
                LogManager.LogError("invalid audio type ", tableAudio.AudioType);
                return;
            }

            // When sound effects are switched off in the saved settings, every type except Bgm is
            // dropped here, before any slot is claimed.
            if (!ManagerMediator.GameRecord.System.IsSoundEffectOn && tableAudio.AudioType != AudioTypeSource.AudioType.Bgm)
            {
                return;
            }

            if (null == audioTypeSource)
            {
                // A request for the Bgm already held by the channel returns, so background music
                // does not start over; other types can run the same id in several slots at once.
                if (tableAudio.AudioType == AudioTypeSource.AudioType.Bgm && _audioSources[(int)tableAudio.AudioType].IsPlay(audioId))
                {
                    return;
                }

                _audioSources[(int)tableAudio.AudioType].Play(audioId);
            }
            else
            {
                // The source is passed to itself, which makes AudioTypeSource.Play use that
                // source's first slot, unmuted, with linear rolloff.
                audioTypeSource.Play(audioId, audioTypeSource);
            }
        }

        /// <summary>
        /// Music stops the Bgm channel; Short stops Model, or the given source in its place, and
        /// then UI. Pause and UnPause below use the same mapping.
        /// </summary>
        private void Stop(AudioSetType type, AudioTypeSource audioTypeSource = null)
        {
            switch (type)
            {
                case AudioSetType.Music:
                    {
                        Stop(AudioTypeSource.AudioType.Bgm);
                        break;
                    }
                case AudioSetType.Short:
                    {
                        Stop(AudioTypeSource.AudioType.Model, audioTypeSource);
                        Stop(AudioTypeSource.AudioType.UI);
                        break;
                    }
            }
        }

        private void Stop(AudioTypeSource.AudioType type, AudioTypeSource audioTypeSource = null)
        {
            // IsEnumDefined rejects values that are not named enum members before the value is
            // used as an array index.
            if (!type.IsEnumDefined() || ((_audioSources[(int)type] == null) && (null == audioTypeSource)))
            {
                return;
            }
            // Stopping a whole channel forces each slot to stop at once with no fade-out, whether
            // the channel or the given source is used.
            if (null == audioTypeSource)
            {
                _audioSources[(int) type].Stop();
            }
            else
            {
                audioTypeSource.Stop();
            }
        }

        /// <summary>
        /// Stops only the slots playing this id, and the slot-level Stop fades out when the row
        /// allows it; a missing row returns without effect.
        /// </summary>
        private void Stop(AudioId audioId, AudioTypeSource audioTypeSource = null)
        {
            var tableAudio = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int) audioId);
            if (tableAudio == null)
            {
                return;
            }

            if ((int)tableAudio.AudioType < 0 || (int)tableAudio.AudioType >= _audioSources.Length || ((null == _audioSources[(int)tableAudio.AudioType]) && (null == audioTypeSource)))
            {
                return;
            }
            if (null == audioTypeSource)
            {
                _audioSources[(int)tableAudio.AudioType].Stop(audioId);
            }
            else
            {
                // A given source ignores the request unless its own AudioType equals the row's
                // type.
                audioTypeSource.Stop(audioId);
            }
        }

        private void Pause(AudioSetType type, AudioTypeSource audioTypeSource = null)
        {
            switch (type)
            {
                case AudioSetType.Music:
                    {
                        Pause(AudioTypeSource.AudioType.Bgm);
                        break;
                    }
                case AudioSetType.Short:
                    {
                        Pause(AudioTypeSource.AudioType.Model, audioTypeSource);
                        Pause(AudioTypeSource.AudioType.UI);
                        break;
                    }
            }
        }

        /// <summary>
        /// Pauses each slot in the channel; a slot fades out first unless it is muted or its row
        /// turns fade-out off.
        /// </summary>
        private void Pause(AudioTypeSource.AudioType type, AudioTypeSource audioTypeSource = null)
        {
            if (!type.IsEnumDefined() || ((_audioSources[(int)type] == null) && (null == audioTypeSource)))
            {
                return;
            }

            if (null == audioTypeSource)
            {
                _audioSources[(int) type].Pause();
            }
            else
            {
                audioTypeSource.Pause();
            }
        }

        /// <summary>
        /// Pauses only the slots whose PlayingAudioId equals this id, in the channel picked by the
        /// row's AudioType.
        /// </summary>
        private void Pause(AudioId audioId, AudioTypeSource audioTypeSource = null)
        {
            var tableAudio = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId);
            if ((int)tableAudio.AudioType < 0 || (int)tableAudio.AudioType >= _audioSources.Length || ((null == _audioSources[(int)tableAudio.AudioType]) && (null == audioTypeSource)))
            {
                return;
            }
            if (null == audioTypeSource)
            {
                _audioSources[(int)tableAudio.AudioType].Pause(audioId);
            }
            else
            {
                audioTypeSource.Pause(audioId);
            }
        }

        private void UnPause(AudioSetType type, AudioTypeSource audioTypeSource = null)
        {
            switch (type)
            {
                case AudioSetType.Music:
                    {
                        UnPause(AudioTypeSource.AudioType.Bgm);
                        break;
                    }
                case AudioSetType.Short:
                    {
                        UnPause(AudioTypeSource.AudioType.Model, audioTypeSource);
                        UnPause(AudioTypeSource.AudioType.UI);
                        break;
                    }
            }
        }

        private void UnPause(AudioTypeSource.AudioType type, AudioTypeSource audioTypeSource = null)
        {
            if (!type.IsEnumDefined() || ((_audioSources[(int)type] == null) && (null == audioTypeSource)))
            {
                return;
            }

            // With an explicit source, each of its slots is resumed; a slot resumes only if Pause
            // had flagged it.
            if (null != audioTypeSource)
            {
                audioTypeSource.UnPause();
            }
            else
            {
                for (int i = 0; i < _audioSources.Length; i++)
                {
                    _audioSources[(int)type].UnPause();
                }
            }
        }

        private void UnPause(AudioId audioId, AudioTypeSource audioTypeSource = null)
        {
            var tableAudio = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId);
            if ((int)tableAudio.AudioType < 0 || (int)tableAudio.AudioType >= _audioSources.Length || ((null == _audioSources[(int)tableAudio.AudioType]) && (null == audioTypeSource)))
            {
                return;
            }
            if (null == audioTypeSource)
            {
                _audioSources[(int)tableAudio.AudioType].UnPause(audioId);
            }
            else
            {
                audioTypeSource.UnPause(audioId);
            }
        }

        /// <summary>
        /// Answers by PlayingAudioId and not by AudioSource.isPlaying, so a slot still loading its
        /// clip counts; an out-of-range type logs an error and returns false.
        /// </summary>
        private bool IsPlay(AudioId audioId, AudioTypeSource audioTypeSource = null)
        {
            var tableAudio = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId);
            if ((int)tableAudio.AudioType < 0 || (int)tableAudio.AudioType >= _audioSources.Length || ((null == _audioSources[(int)tableAudio.AudioType]) && (null == audioTypeSource)))
            {
                LogManager.LogError("invalid audio type ", tableAudio.AudioType);
                return false;
            }

            if (null != audioTypeSource)
            {
                return audioTypeSource.IsPlay(audioId);
            }
            else
            {
                return _audioSources[(int)tableAudio.AudioType].IsPlay(audioId);
            }
        }

        /// <summary>
        /// 对单个AudioSource的封装，添加对AudioClip的播放和停止的过度动画
        /// </summary>
        private class AudioSourceInfo
        {
            /// <summary>
            /// May be null; the members below check for that before touching it, and Valid reports
            /// it.
            /// </summary>
            public readonly AudioSource AudioSouce;
            /// <summary>
            /// Marks the slot as busy: IsPlaying tests this id rather than the AudioSource's own
            /// state, so the slot counts as taken from the moment it is set until Stop resets it.
            /// </summary>
            public AudioId PlayingAudioId = TypeUtils.GetEnumInvalid<AudioId>();
            /// <summary>
            /// Set by Pause and cleared by Stop, UnPause and PlayAsync; it keeps Tick from taking a
            /// paused, silent source for a finished one.
            /// </summary>
            private bool _isPaused;
            public AudioSourceInfo(AudioSource audioSource)
            {
                AudioSouce = audioSource;
                if (null != AudioSouce)
                {
                    // With playOnAwake off, a new AudioSource stays silent until PlayAsync calls
                    // Play.
                    AudioSouce.playOnAwake = false;
                }
            }

            public bool Valid
            {
                get
                {
                    return (null != AudioSouce);
                }
            }

            /// <summary>
            /// True only when a source exists and holds no clip; a null source reports false.
            /// </summary>
            public bool Empty
            {
                get
                {
                    return (null != AudioSouce) && (null == AudioSouce.clip);
                }
            }

            public bool IsPlaying
            {
                get
                {
                    return (null != AudioSouce && PlayingAudioId != TypeUtils.GetEnumInvalid<AudioId>());
                }
            }

            /// <summary>
            /// -1 stands for a missing source, a missing clip or a loop with no end; otherwise it
            /// gives the seconds left, e.g. a clip of length 3.0 at time 1.2 gives 1.8.
            /// </summary>
            public float LeftTime
            {
                get
                {
                    if ((null == AudioSouce) || (null == AudioSouce.clip) || AudioSouce.loop)
                    {
                        return -1;
                    }
                    return AudioSouce.clip.length - AudioSouce.time;
                }
            }

            /// <summary>
            /// Reads false and ignores writes when there is no source.
            /// </summary>
            public bool Mute
            {
                get
                {
                    return (null != AudioSouce) && AudioSouce.mute;
                }
                set
                {
                    if (null == AudioSouce)
                    {
                        return;
                    }
                    AudioSouce.mute = value;
                }
            }

            /// <summary>
            /// Used when a channel logs the state of all its slots after it fails to find a free
            /// one.
            /// </summary>
            public override string ToString()
            {
                return
                    StringUtils.LinkText(
                        "AudioSource[", AudioSouce, "], ",
                        "PlayingAudioId[", PlayingAudioId, "], ",
                        "IsPlaying[", IsPlaying, "], ",
                        "LeftTime[", LeftTime, "], ",
                        "Mute[", Mute, "]"
                    );
            }

            /// <summary>
            /// 监听是否播放完背景音乐，并作一些其他动作
            /// </summary>
            /// <param name="deltaTimeInSecond"></param>
            public void Tick(float deltaTimeInSecond)
            {
                if ((null == AudioSouce))
                {
                    return;
                }
                // Looping clips never end on their own, so they stay until something stops them.
                if (AudioSouce.loop)
                {
                    return;
                }
                // A non-looping clip that has ended is stopped at once, which clears the clip and
                // PlayingAudioId so the slot can be used again; paused sources are skipped,
                // because isPlaying is also false while paused.
                if (!AudioSouce.isPlaying && !_isPaused)
                {
                    Stop(true);
                }
            }

            /// <summary>
            /// 异步播放
            /// </summary>
            /// <param name="audioId"></param>
            /// <param name="isMute"></param>
            /// <param name="audioTypeSource"></param>
            /// <returns></returns>
            public IEnumerator PlayAsync(AudioId audioId, bool isMute, AudioTypeSource audioTypeSource = null)
            {
                // Returns without playing when the source's GameObject is inactive in the
                // hierarchy.
                if ((null == AudioSouce) || !AudioSouce.gameObject.activeInHierarchy)
                {
                    yield break;
                }

                var audioTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId);
                if (audioTemplate == null)
                {
                    LogManager.LogError("TableTemplateAudio not id :", (int)audioId);
                    yield break;
                }
                RAudioClipLoader audioClipLoader = RSimpleResourceLoader<RAudioClipLoader, AudioClip>.Load(audioTemplate.ResourcePath);
                // While the loader runs, the source keeps whatever clip the previous Stop left;
                // when that is null, Tick's Stop call returns at its first check and the reserved
                // PlayingAudioId is kept.
                yield return AbstractResourceLoader.WaitForCompleteAsync(audioClipLoader);
                AudioSouce.clip = audioClipLoader.Asset;
                AudioSouce.loop = audioTemplate.IsLoop;
                AudioSouce.mute = isMute;
                if (null != audioTypeSource)
                {
                    // A caller-supplied source gets linear distance rolloff; pooled channel
                    // sources keep their own rolloff setting.
                    AudioSouce.rolloffMode = AudioRolloffMode.Linear;
                }
                AudioSouce.Play();
                _isPaused = false;
                PlayingAudioId = audioId;
                // The fade-in runs only for an audible source whose row turns it on, going from 0
                // to DefaultVolume over FadeTimeInSeconds; otherwise DefaultVolume is set right
                // away.
                if (!isMute && audioTemplate.IsFadeIn)
                {
                    ContextEntranceUtils.StaticStartCoroutine(Fade(AudioSouce, FadeTimeInSeconds, 0, audioTemplate.DefaultVolume, null));
                }
                else
                {
                    AudioSouce.volume = audioTemplate.DefaultVolume;
                }
            }

            /// <summary>
            /// 停止
            /// </summary>
            /// <param name="isForceImmediately"></param>
            /// <param name="endAction"></param>
            public void Stop(bool isForceImmediately = false, UnityAction endAction = null)
            {
                // A source with no clip is idle, so nothing happens and endAction is not called.
                if ((null == AudioSouce) || (null == AudioSouce.clip))
                {
                    return;
                }
                var audioTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)PlayingAudioId);
                if (audioTemplate == null)
                {
                    LogManager.LogError("TableTemplateAudio not id :", (int)PlayingAudioId);
                    return;
                }
                // The id is reset before any fade, so IsPlaying turns false and the slot counts as
                // free at once, even while the fade-out is still running.
                PlayingAudioId = TypeUtils.GetEnumInvalid<AudioId>();
                _isPaused = false;
                // Stops at once when forced, when muted (a fade would not be heard) or when the
                // row turns fade-out off; endAction then runs before this method returns.
                if (isForceImmediately || AudioSouce.mute || !audioTemplate.IsFadeOut)
                {
                    AudioSouce.Stop();
                    AudioSouce.clip = null;
                    if (null != endAction)
                    {
                        endAction();
                    }
                }
                else
                {
                    // The fade callback stops and clears this same source once the volume reaches
                    // 0, and then runs endAction.
                    var localAudioSource = this.AudioSouce;
                    ContextEntranceUtils.StaticStartCoroutine(Fade(localAudioSource, FadeTimeInSeconds, 
                        audioTemplate.DefaultVolume, 0,
                        () =>
                        {
                            localAudioSource.Stop();
                            localAudioSource.clip = null;
                            if (null != endAction)
                            {
                                endAction();
                            }
                        }));
                }
            }

            /// <summary>
            /// 暂停
            /// </summary>
            public void Pause()
            {
                // Only a source that is playing right now can be paused.
                if ((null == AudioSouce) || !AudioSouce.isPlaying)
                {
                    return;
                }
                var audioTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)PlayingAudioId);
                if (audioTemplate == null)
                {
                    LogManager.LogError("TableTemplateAudio not id :", (int)PlayingAudioId);
                    return;
                }
                // Set now so that Tick leaves the source alone once it is paused and isPlaying
                // turns false.
                _isPaused = true;
                if (AudioSouce.mute || !audioTemplate.IsFadeOut)
                {
                    AudioSouce.Pause();
                }
                else
                {
                    // With fade-out on, the volume drops from DefaultVolume to 0 before Pause is
                    // called on the source.
                    ContextEntranceUtils.StaticStartCoroutine(Fade(AudioSouce, FadeTimeInSeconds,
                        audioTemplate.DefaultVolume, 0,
                        () =>
                        {
                            AudioSouce.Pause();
                        }));
                }
            }

            /// <summary>
            /// 取消暂停
            /// </summary>
            public void UnPause()
            {
                // Does nothing unless Pause set the flag.
                if ((null == AudioSouce) || !_isPaused)
                {
                    return;
                }
                var audioTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)PlayingAudioId);
                if (audioTemplate == null)
                {
                    LogManager.LogError("TableTemplateAudio not id :", (int)PlayingAudioId);
                    return;
                }
                _isPaused = false;
                AudioSouce.UnPause();
                // Fades in from 0 to DefaultVolume only for an audible source whose row turns
                // fade-in on; a Bgm source that reports playing after UnPause keeps its current
                // volume.
                if (!AudioSouce.mute && audioTemplate.IsFadeIn)
                {
                    if (audioTemplate.AudioType == AudioTypeSource.AudioType.Bgm && AudioSouce.isPlaying)
                    {
                        return;
                    }
                    ContextEntranceUtils.StaticStartCoroutine(Fade(AudioSouce, FadeTimeInSeconds, 0, audioTemplate.DefaultVolume, null));
                }
            }

            /// <summary>
            /// Stricter than IsPlaying: the id must match and the AudioSource must really be
            /// playing, so a slot that is still loading returns false.
            /// </summary>
            public bool IsPlayAudio(AudioId audioID)
            {
                if (audioID == this.PlayingAudioId && this.AudioSouce != null && this.AudioSouce.isPlaying)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// 用作淡入淡出的动画
            /// </summary>
            /// <param name="source"></param>
            /// <param name="time"></param>
            /// <param name="startVolume"></param>
            /// <param name="targetVolume"></param>
            /// <param name="callback"></param>
            /// <returns></returns>
            private IEnumerator Fade(AudioSource source, float time, float startVolume, float targetVolume, UnityAction callback)
            {
                // Waits one fixed-update step first, then sets startVolume and moves toward
                // targetVolume.
                yield return new WaitForFixedUpdate();
                source.volume = startVolume;
                if (!MathUtils.IsEqual(startVolume, targetVolume))
                {
                    while (time > 0)
                    {
                        time -= Time.deltaTime;
                        // Each step lerps by the frame time over the time still left. With 1 s in
                        // total and 0.02 s steps, 0.98 s left gives t of about 0.02. The last step
                        // can give t above 1 or below 0, which Mathf.Lerp clamps, and the
                        // assignment after the loop then sets the target exactly.
                        source.volume = Mathf.Lerp(source.volume, targetVolume, Time.deltaTime / time);
                        yield return new WaitForFixedUpdate();
                    }
                    source.volume = targetVolume;
                }
                // Both branches above have just set source.volume to the target before this check.
                if (null != callback && MathUtils.IsEqual(source.volume, targetVolume))
                {
                    callback();
                }
            }
        }

        /// <summary>
        /// 音频类型资源池
        /// </summary>
        public class AudioTypeSource
        {
            /// <summary>
            /// These values index AudioManager's channel array and the two per-type tables below,
            /// so a new member needs matching entries in both tables.
            /// </summary>
            public enum AudioType
            {
                Bgm,            //背景音乐
                UI,             //UI音效
                Model,          //模型音效
                BattleVoice,    //战斗音效
            }

            /// <summary>
            /// Single keeps one clip at a time and stops the current one before the next starts;
            /// Multiply lets clips overlap across the pooled slots.
            /// </summary>
            public enum PlayMode
            {
                Single,         //单一
                Multiply,       //多个
            }

            /// <summary>
            /// Public and writable; Play and GetEmptyAudioIndex read it on each call, so a change
            /// affects every later play.
            /// </summary>
            public PlayMode _playMode;
            private readonly AudioType _audioType;
            private readonly AudioSourceInfo[] _audioSources;
            /// <summary>
            /// Kept so that clips started after SetMute begin with the same mute state.
            /// </summary>
            private bool _mute;

            /// <summary>
            /// Pool size for each type: Bgm 1, UI 20, Model 1, BattleVoice 3.
            /// </summary>
            private static readonly int[] AudioSourceCount = new[] {1, 20, 1, 3 }; //创建出来的AudioSource的数量，与上面AudioType的枚举数据相对应;
            /// <summary>
            /// Bgm is Single; UI, Model and BattleVoice are Multiply.
            /// </summary>
            private static readonly PlayMode[] AudioTypePlayMode = new[] { PlayMode.Single, PlayMode.Multiply, PlayMode.Multiply, PlayMode.Multiply};//创建出来的AudioSource的PlayMod，与上面AudioType的枚举数据相对应;

            public AudioTypeSource(AudioType audioType, Transform modelTransform = null)
            {
                _audioType = audioType;
                // An undefined type leaves _audioSources null and _playMode at its default; the
                // two lookup helpers check for that null.
                if (!_audioType.IsEnumDefined())
                {
                    return;
                }
                _audioSources = new AudioSourceInfo[AudioSourceCount[(int) _audioType]];
                for (int i = 0; i < _audioSources.Length; i++)
                {
                    // Each GameObject's name joins the type and the slot index, and each one holds
                    // a single AudioSource wrapped in an AudioSourceInfo.
                    var obj = new GameObject(StringUtils.LinkText(_audioType, i));
                    // Parented to modelTransform when one is given and to the shared root
                    // otherwise, then placed at its origin, so the sound comes from that
                    // transform's position.
                    obj.transform.parent = modelTransform ?? _rootTransform;
                    obj.transform.localPosition = Vector3.zero;
                    _audioSources[i] = new AudioSourceInfo(obj.AddComponent<AudioSource>());
                }
                _playMode = AudioTypePlayMode[(int) _audioType];
            }

            /// <summary>
            /// The setter applies the value to each existing slot right away, and Play reads it
            /// through the getter for clips started later.
            /// </summary>
            public bool Mute
            {
                get
                {
                    return _mute;
                }
                set
                {
                    _mute = value;
                    foreach (var item in _audioSources)
                    {
                        item.Mute = value;
                    }
                }
            }

            public void Tick(float deltaTimeInSecond)
            {
                for (int i = 0; i < _audioSources.Length; i++)
                {
                    if (null != _audioSources[i])
                    {
                        _audioSources[i].Tick(deltaTimeInSecond);
                    }
                }
            }

            /// <summary>
            /// Stops each slot without a fade, detaches and destroys its GameObject, then nulls the
            /// slot; Tick, Stop and UnPause skip null slots after that.
            /// </summary>
            public void Clear()
            {
                for (int i = 0; i < _audioSources.Length; i++)
                {
                    if (null != _audioSources[i])
                    {
                        _audioSources[i].Stop(true);
                        _audioSources[i].AudioSouce.transform.parent = null;
                        GameObjectHelper.Destroy(_audioSources[i].AudioSouce.gameObject);
                        _audioSources[i] = null;
                    }
                }
            }

            public void Play(AudioId audioId, AudioTypeSource audioTypeSource = null)
            {
                if (null == audioTypeSource)
                {
                    //寻找空闲的音频
                    var foundEmptyAudio = GetEmptyAudioIndex(audioId);
                    // No free slot was found, so it logs an error with the state of every slot and
                    // plays nothing.
                    if (null == foundEmptyAudio)
                    {
                        LogManager.LogError("Can't get empty audio of ", _audioType);
                        string allPlayingAudio = string.Empty;
                        foreach (var item in _audioSources)
                        {
                            allPlayingAudio = StringUtils.LinkText(allPlayingAudio, item.ToString(), "\n");
                        }
                        LogManager.LogError("Current Audio Sources:" , allPlayingAudio);
                        return;
                    }
                    bool isMute = Mute;
                    // In Single mode a playing slot is stopped first, with a fade-out if its row
                    // allows, and the new clip starts in the stop callback, so the two never
                    // overlap. The free slot here is index 0, the same source being stopped,
                    // because GetEmptyAudioIndex always picks it in Single mode.
                    if (_playMode == PlayMode.Single)
                    {
                        var otherPlayingAudio = GetFirstPlayingAudio();
                        if (null != otherPlayingAudio)
                        {
                            // The id and isMute are captured for the delayed callback.
                            var tempAudioId = audioId;
                            otherPlayingAudio.Stop(false, () =>
                            {
                                ContextEntranceUtils.StaticStartCoroutine(foundEmptyAudio.PlayAsync(tempAudioId, isMute));
                            });
                            return;
                        }
                    }
                    // Setting the id before the asynchronous load marks the slot as busy, so
                    // another Play in the same frame picks a different slot.
                    foundEmptyAudio.PlayingAudioId = audioId;
                    ContextEntranceUtils.StaticStartCoroutine(foundEmptyAudio.PlayAsync(audioId, isMute));
                }
                else
                {
                    // A caller-supplied source always uses its first slot, unmuted, whatever its
                    // own Mute or play mode.
                    if (audioTypeSource._audioSources.Length == 0)
                    {
                        return;
                    }
                    audioTypeSource._audioSources[0].PlayingAudioId = audioId;
                    ContextEntranceUtils.StaticStartCoroutine(audioTypeSource._audioSources[0].PlayAsync(audioId, false ,audioTypeSource));
                }
            }

            /// <summary>
            /// Matches PlayingAudioId in any slot, so a clip that is still loading counts as
            /// playing.
            /// </summary>
            public bool IsPlay(AudioId audioId)
            {
                for (int i = 0; i < _audioSources.Length; i++)
                {
                    if (audioId == _audioSources[i].PlayingAudioId)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Forces every non-null slot to stop, with no fade.
            /// </summary>
            public void Stop()
            {
                for (int i = 0; i < _audioSources.Length; i++)
                {
                    if (null != _audioSources[i])
                    {
                        _audioSources[i].Stop(true);
                    }
                }
            }

            /// <summary>
            /// Ids whose table row belongs to another AudioType are ignored; matching slots stop
            /// following their row's fade-out setting.
            /// </summary>
            public void Stop(AudioId audioId)
            {
                if (ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int) audioId).AudioType != _audioType)
                {
                    return;
                }
                for (int i = 0; i < _audioSources.Length; i++)
                {
                    if (audioId == _audioSources[i].PlayingAudioId)
                    {
                        _audioSources[i].Stop();
                    }
                }
            }

            /// <summary>
            /// Pauses each slot, and each one fades out first when its row allows.
            /// </summary>
            public void Pause()
            {
                for (int i = 0; i < _audioSources.Length; i++)
                {
                    _audioSources[i].Pause();
                }
            }

            public void Pause(AudioId audioId)
            {
                if (ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)audioId).AudioType != _audioType)
                {
                    return;
                }
                for (int i = 0; i < _audioSources.Length; i++)
                {
                    if (audioId == _audioSources[i].PlayingAudioId)
                    {
                        _audioSources[i].Pause();
                    }
                }
            }

            public void UnPause()
            {
                for (int i = 0; i < _audioSources.Length; i++)
                {
                    if (null != _audioSources[i])
                    {
                        _audioSources[i].UnPause();
                    }
                }
            }

            public void UnPause(AudioId audioId)
            {
                if (ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int) audioId).AudioType != _audioType)
                {
                    return;
                }
                for (int i = 0; i < _audioSources.Length; ++i)
                {
                    if (audioId == _audioSources[i].PlayingAudioId)
                    {
                        _audioSources[i].UnPause();
                    }
                }
            }

            /// <summary>
            /// Returns the lowest-index slot whose PlayingAudioId is set, or null when there is
            /// none or the pool was never built.
            /// </summary>
            private AudioSourceInfo GetFirstPlayingAudio()
            {
                int index = -1;
                if (!_audioType.IsEnumDefined() || null == _audioSources)
                {
                    return null;
                }
                for (int i = 0; i < _audioSources.Length; i++)
                {
                    if (null != _audioSources[i] && _audioSources[i].IsPlaying)
                    {
                        index = i;
                        break;
                    }
                }
                if (index < 0 || index >= _audioSources.Length)
                {
                    return null;
                }
                return _audioSources[index];
            }

            /// <summary>
            /// Single mode returns slot 0 whether it is busy or not; Multiply returns the
            /// lowest-index non-null slot that has no PlayingAudioId.
            /// </summary>
            private AudioSourceInfo GetEmptyAudioIndex(AudioId audioId)
            {
                int index = -1;
                if (!_audioType.IsEnumDefined() || null == _audioSources)
                {
                    LogManager.LogError("无法播放",audioId);
                    return null;
                }
                for (int i = 0; i < _audioSources.Length; i++)
                {
                    if ((null != _audioSources[i] && !_audioSources[i].IsPlaying) || _playMode == PlayMode.Single)
                    {
                        index = i;
                        break;
                    }
                }
                // Fallback when every slot is busy: it skips looping or clipless slots (negative
                // LeftTime) and takes the first slot with a non-negative LeftTime, since the loop
                // breaks on that first match. The caller then replaces that slot's clip. With all
                // 20 UI slots busy and slot 0 looping, slot 1 is taken if its clip does not loop.
                if (-1 == index)
                {
                    LogManager.LogWarning("没有空音轨了",audioId);
                    float timeOfEmptyAudio = -1;
                    for (int i = 0; i < _audioSources.Length; i++)
                    {
                        if (null != _audioSources[i])
                        {
                            float leftTime = _audioSources[i].LeftTime;
                            if (leftTime < 0)
                            {
                                continue;
                            }
                            if (timeOfEmptyAudio < 0 || timeOfEmptyAudio >= leftTime)
                            {
                                timeOfEmptyAudio = leftTime;
                                index = i;
                                break;
                            }
                        }
                    }
                }
                // Null when both searches fail, e.g. when every busy slot is looping or still has
                // no clip.
                if (index < 0 || index >= _audioSources.Length)
                {
                    return null;
                }
                return _audioSources[index];
            }
        }
    }
}
