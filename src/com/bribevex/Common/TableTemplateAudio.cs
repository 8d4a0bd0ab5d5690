/*
 * Row class for the audio table. After the base fields it reads, in column order, an enum name, an
 * audio path, an audio source type, three playback flags and a default volume. It then derives
 * ResourcePath from the path. EnumString exposes the enum name and Comment the raw path.
 */
using com.bribevex.SDK;
using com.bribevex.SDK.Audio;
using DataPacker;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
	public partial class TableTemplateAudio  : TableTemplateBase, ITableTemplateEnum
    {

		public string EnumString
		{
			get { return _audioEnumString; }
		}
		public string Comment
		{
			get { return _audioPath; }
		}

		public TableTemplateAudio(int lineIndex) : base(lineIndex)
        {

        }

        public override void MapData(ITableSerializer s)
        {
            ///////////////////////////////////////////////////
            //字段数量顺序：25
            /////////////////////////////////////////////////

            base.MapData(s);
            {
                s.Parse(LineIndex,ref _audioEnumString);
            }
            {
                s.Parse(LineIndex,ref _audioPath);
            }
            {
                // Enum column; the invalid value of AudioManager.AudioTypeSource.AudioType is
                // handed to Parse with it.
                s.Parse(LineIndex, ref AudioType, TypeUtils.GetEnumInvalid<AudioManager.AudioTypeSource.AudioType>());
            }
            {
                s.Parse(LineIndex,ref IsLoop);
            }
            {
                s.Parse(LineIndex,ref IsFadeIn);
            }
            {
                s.Parse(LineIndex,ref IsFadeOut);
            }
            {
                // The volume is the last column read. ResourcePath is computed right after it,
                // once _audioPath already holds its value.
                s.Parse(LineIndex,ref DefaultVolume);
            }

            //手动解除++++++++++============================================
	        ResourcePath = PathUtils.GetResourcePathFromAudioPath(_audioPath);

        }

        //手动解除++++++++++============================================

		private string _audioEnumString;
		private string _audioPath;

		/// <summary>
		/// 音效类型
		/// </summary>
		public AudioManager.AudioTypeSource.AudioType AudioType;

		/// <summary>
		/// 是否循环
		/// </summary>
		public bool IsLoop;

		/// <summary>
		/// 是否淡入
		/// </summary>
		public bool IsFadeIn;

		/// <summary>
		/// 是否淡出
		/// </summary>
		public bool IsFadeOut;

		/// <summary>
		/// 默认音量
		/// </summary>
		public float DefaultVolume;

		/// <summary>
		/// Assigned only inside MapData through PathUtils.GetResourcePathFromAudioPath. It stays
		/// null until the row has been mapped and is not recalculated afterwards.
		/// </summary>
		public string ResourcePath { get; private set; }
    }
}
