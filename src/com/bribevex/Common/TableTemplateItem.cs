/*
 * Holds one row of the item base table. It stores name and description text ids, which
 * LanguageManager resolves on each read, plus small and large sprite resource paths.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 物品基础表
    /// </summary>
    public class TableTemplateItem : TableTemplateBase
    {
        public int NameId;

        public string Name
        {
            get { return LanguageManager.ToContent(NameId); }
        }

        public int DescribeId;

        public string Describe
        {
            get { return LanguageManager.ToContent(DescribeId); }
        }

        public string SpriteId;
        public string BigSpriteId;
        public TableTemplateItem(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            // Skips the first column after the base ones, and also the column between the name id
            // and the description id.
            s.SkipField(LineIndex);
            s.Parse(LineIndex, ref NameId);//模版名字id
            s.SkipField(LineIndex);
            s.Parse(LineIndex, ref DescribeId);//物品描述id
            s.Parse(LineIndex, ref SpriteId);//小图片资源路径
            s.Parse(LineIndex, ref BigSpriteId);//大图片资源路径
        }

        public override void PostImportData()
        {

        }
    }
}
