/*
 * Holds one row of a timed bonus table: start and end times as raw strings, weight and reward
 * numbers, and two text ids. Those ids are turned into text by LanguageManager each time they are
 * read.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 祭祀模板
    /// </summary>
    public class TableTemplateChiji : TableTemplateBase
    {
        public string StartTime;
        public string EndTime;
        public int BonusWeight;
        public int GainTiLi;
        public int BonusTemplateId;
        public int TimeFrameNameId;
        public string TimeFrameName
        {
            // The lookup runs on every access, so the result follows whatever language is current
            // at that moment.
            get { return LanguageManager.ToContent(TimeFrameNameId); }
        }
        public int NotificationContentId;
        public string NotificationContent
        {
            get { return LanguageManager.ToContent(NotificationContentId); }
        }
        public TableTemplateChiji(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref StartTime);
            s.Parse(LineIndex, ref EndTime);
            s.Parse(LineIndex, ref BonusWeight);
            s.Parse(LineIndex, ref GainTiLi);
            s.Parse(LineIndex, ref BonusTemplateId);
            // Consumes one column without storing it. Removing either skip shifts every later read
            // by one column.
            s.SkipField(LineIndex);
            s.Parse(LineIndex, ref TimeFrameNameId);
            s.SkipField(LineIndex);
            s.Parse(LineIndex, ref NotificationContentId);
        }

        public override void PostImportData()
        {

        }
    }
}
