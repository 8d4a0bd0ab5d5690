/*
 * Plays one configured AudioId through the shared AudioManager after a set delay each time the
 * component is enabled, stopping that id first. The id is kept as its enum name so it can be set
 * in the Inspector or through SetAudioId.
 */
using com.bribevex.SDK;
using UnityEngine;
using com.bribevex.SDK.Audio;
using com.bribevex.Common;

namespace com.bribevex.SDK.Audio
{
    /// <summary>
    /// 场景用户可调用，
    /// 自动播放特定音频
    /// </summary>
    public class AutoPlayAudio : MonoBehaviour
    {
        [SerializeField]
        private string _audioIdString = TypeUtils.GetEnumInvalid<AudioId>().ToString();
        private AudioId _audioId = TypeUtils.GetEnumInvalid<AudioId>();

        [Range(0, 10)]
        public float StartDelayTimeInSeconds = 0;
        [Range(0, 10)]
        public float PlayTimeInSeconds = 1;

        public AudioId AudioId
        {
            get 
            {
                // Parsed again from the string on each read, so SetAudioId takes effect on the
                // next play; an unknown name gives the invalid id.
                _audioId = StringUtils.ToEnum(_audioIdString, TypeUtils.GetEnumInvalid<AudioId>());
                return _audioId;
            }
            set
            {
                _audioId = value;
                _audioIdString = value.ToString();
            }
        }

        void OnEnable()
        {
            // A pending call is cancelled before the new one is scheduled, so re-enabling never
            // leaves two plays queued.
            CancelInvoke("PlayAudio");
            Invoke("PlayAudio", StartDelayTimeInSeconds);
        }

        public void SetAudioId(string id)
        {
            this._audioIdString = id;
        }

        public void PlayAudio()
        {
            if (!AudioId.IsEnumDefined())
            {
                LogManager.LogError(this.name, "的AutoPlayAudio参数有误", _audioIdString);
            }
            ManagerMediator.AudioManager.StopAudio(AudioId);
            ManagerMediator.AudioManager.PlayAudio(AudioId);
        }
    }
}
