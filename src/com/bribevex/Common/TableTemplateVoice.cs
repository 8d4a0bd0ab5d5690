/*
 * Holds one voice row: a name, an id string, a skipped column, a delay and a list of audio ids.
 * The id string serves as both the enum name and the comment.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 语音模版
    /// </summary>
    public class TableTemplateVoice : TableTemplateBase, ITableTemplateEnum
    {
        public string VoiceName;
        public string VoiceId;
        public int DelayTimes;
        public int[] AudioIds;
        public TableTemplateVoice(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref VoiceName);
            s.Parse(LineIndex, ref VoiceId);
            s.SkipField(LineIndex);
            s.Parse(LineIndex, ref DelayTimes);
            // The audio id list comes from a single column through the array overload.
            s.Parse(LineIndex, ref AudioIds);
        }

        public string EnumString
        {
            get { return VoiceId; }
        }

        public string Comment
        {
            get { return VoiceId; }
        }
    }
}
