/*
 * Row class for per-model audio. Each row holds one AudioId per AudioType member, read in enum
 * order, and GetAudioId returns the slot for a given type.
 */
using com.bribevex.SDK;
using DataPacker;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
	public partial class TableTemplateModelAudio  : TableTemplateBase
    {

	
        public TableTemplateModelAudio(int lineIndex) : base(lineIndex)
        {

        }

        public override void MapData(ITableSerializer s)
        {
            ///////////////////////////////////////////////////
            //字段数量顺序：10
            /////////////////////////////////////////////////

            base.MapData(s);
            // One int column is read per slot, so the columns must follow the AudioType
            // declaration order. For example, the second column lands in slot 1, which is what
            // GetAudioId returns for KaiHuo.
            for(var i = 0; i < _audioTypes.Length; i++)
            {
                int audioId = -1;
                s.Parse(LineIndex, ref audioId);
                _audioTypes[i] = (AudioId)audioId;
            }

            //手动解除++++++++++============================================



        }

        public AudioId GetAudioId(AudioType audioType)
        {
            // A value outside the enum, such as a cast from an out-of-range int, logs an error and
            // returns the invalid AudioId instead of indexing the array.
            if (!TypeUtils.IsEnumDefined(audioType))
            {
                LogManager.LogError("Invalid audio type ", audioType);
                return TypeUtils.GetEnumInvalid<AudioId>();
            }

            return _audioTypes[(int)audioType];
        }

        //手动解除++++++++++============================================

        public enum AudioType
        {
            YiDong,
            KaiHuo,
            SiWang,
            MingZhong,
            JiChuan,
            WeiMingZhong,
            TiaoDan,
            TeXieKaiHuo,
            ShaChe,
        }

        /// <summary>
        /// Sized from the AudioType member count before MapData runs, which fixes how many columns
        /// are read.
        /// </summary>
        private readonly AudioId[] _audioTypes = new AudioId[TypeUtils.GetEnumCount<AudioType>()];
    }
}
