/*
 * Holds one scene row: a name, a config path, scene and day types, two background music ids and
 * two entrance animation paths. SceneName serves as both the enum name and the comment. A static
 * helper scans the loaded table for the first combat scene.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 场景模版
    /// </summary>
    public class TableTemplateScene : TableTemplateBase, ITableTemplateEnum
    {
        public string SceneName;
        public string SceneConfigResourcePath;
        public SceneType SceneType;
        public DayType DayType;
        public AudioId NormalBgmAudioId;
        public AudioId SpecialBgmAudioId;
        public string BigEntranceAnimationPath;
        public string SmallEntranceAnimationPath;

        public TableTemplateScene(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref SceneName);//A名称
            s.Parse(LineIndex, ref SceneConfigResourcePath);//B资源路径
            // The third argument passes the enum's invalid value as the default for this column.
            s.Parse<SceneType>(LineIndex, ref SceneType, TypeUtils.GetEnumInvalid<SceneType>());
            s.Parse<DayType>(LineIndex, ref DayType, TypeUtils.GetEnumInvalid<DayType>());
            s.Parse<AudioId>(LineIndex, ref NormalBgmAudioId, TypeUtils.GetEnumInvalid<AudioId>());
            s.Parse<AudioId>(LineIndex, ref SpecialBgmAudioId, TypeUtils.GetEnumInvalid<AudioId>());
            // Consumes the column between the special music id and the big entrance animation path
            // without storing it.
            s.SkipField(LineIndex);
            s.Parse(LineIndex, ref BigEntranceAnimationPath);
            s.Parse(LineIndex, ref SmallEntranceAnimationPath);
        }

        public string EnumString
        {
            get { return SceneName; }
        }

        public string Comment
        {
            get { return SceneName; }
        }

        /// <summary>
        /// 第一个进入战斗场景。
        /// </summary>
        /// <returns></returns>
        public static SceneId GetFirstCombatScene()
        {
            var sceneId = TypeUtils.GetEnumInvalid<SceneId>();

            int count = ManagerMediator.DataManager.GetTableRowCount<TableTemplateScene>();
            for (int i = 0; i < count; i++)
            {
                var template = ManagerMediator.DataManager.GetTableDataByLine<TableTemplateScene>(i);
                if (template.SceneType == SceneType.Combat)
                {
                    return (SceneId)template.TemplateId;
                }
            }

            return sceneId;
        }
    }
}
