/*
 * Holds one row of the channel table. MapData reads an id string, two display names, an id, a
 * value and four URI strings in column order. The id string also serves as the enum name and the
 * comment that ITableTemplateEnum exposes.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 渠道模版
    /// </summary>
    public class TableTemplateChannel : TableTemplateBase, ITableTemplateEnum
    {
        private string _channelIdString;
        public string ChannelChineseName;
        public string ChannelEnglishName;
        public string YiJieChannelID;
        public string FValue;
        public string PatchVersionDownloadURI;
        public string AfficheDownloadURI;
        public string ServerListDownloadURI;
        public string LogUploadURI;

        public TableTemplateChannel(int lineIndex) : base(lineIndex)
        {
        }

        /// <summary>
        /// The base columns are read first. Each Parse call consumes the next field of the row, so
        /// the order of these calls must match the table's column order.
        /// </summary>
        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref _channelIdString);
            s.Parse(LineIndex, ref ChannelChineseName);
            s.Parse(LineIndex, ref ChannelEnglishName);
            s.Parse(LineIndex, ref YiJieChannelID);
            s.Parse(LineIndex, ref FValue);
            s.Parse(LineIndex, ref PatchVersionDownloadURI);
            s.Parse(LineIndex, ref AfficheDownloadURI);
            s.Parse(LineIndex, ref ServerListDownloadURI);
            s.Parse(LineIndex, ref LogUploadURI);
        }

        public string EnumString
        {
            // EnumString and Comment both return the first column read after the base ones.
            get { return _channelIdString; }
        }

        public string Comment
        {
            get { return _channelIdString; }
        }
    }
}
