/*
 * Base for table row templates. Each instance remembers the row it came from and, when mapped,
 * reads the template id from that row first. Subclasses call base.MapData first and then parse
 * their own columns in order, as the limited-time activity template does with GroupId and
 * DangWeiId.
 */
namespace com.bribevex.Common
{
    public abstract class TableTemplateBase : ITableTemplateBase, IData
    {
        private int _templateId;
        private int _lineIndex;

        public int TemplateId
        {
            set { _templateId = value; }
            get { return _templateId; }
        }

        public int LineIndex
        {
            get { return _lineIndex; }
        }

        protected TableTemplateBase(int lineIndex)
        {
            _lineIndex = lineIndex;
        }

        public virtual void MapData(ITableSerializer s)
        {
            s.Parse(LineIndex, ref _templateId);
        }

        public virtual void PostImportData()
        {
        }
    }

    public abstract class TableTemplateLimitTimeActivity : TableTemplateBase
    {
        public int GroupId;
        public int DangWeiId;

        public TableTemplateLimitTimeActivity(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            // This must run first so the id column is consumed before GroupId is read.
            base.MapData(s);

            s.Parse(LineIndex, ref GroupId);
            s.Parse(LineIndex, ref DangWeiId);
        }

        public override void PostImportData()
        {
        }
    }
}
