/*
 * Row class for the model table. After the base fields it skips one column, then reads in declared
 * order the model resource path, a dead-material path and delay, the model audio id, a bullet id
 * and two base texture paths.
 */
using com.bribevex.SDK;
using DataPacker;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
	public partial class TableTemplateModel  : TableTemplateBase
    {

		/// <summary>
		/// 模型的Asset路径
		/// </summary>
        public string ModelResourcePath;

		/// <summary>
		/// 模型的死亡材质路经
		/// </summary>
        public string DeadMatPath;

		/// <summary>
		/// 模型替换材质的延迟时间
		/// </summary>
        public float DeadMatDelayTime;

		/// <summary>
		/// 模型音效Id
		/// </summary>
        public int ModelAudioId;

		/// <summary>
		/// 子弹Id
		/// </summary>
        public int BulletId;

		/// <summary>
		/// 底部贴图路经
		/// </summary>
        public string BaseTexturePath;

		/// <summary>
		/// 底部贴图低质(特效显示使用)路经
		/// </summary>
        public string BaseLowTexturePath;
	
        public TableTemplateModel(int lineIndex) : base(lineIndex)
        {

        }

        public override void MapData(ITableSerializer s)
        {
            ///////////////////////////////////////////////////
            //字段数量顺序：9
            /////////////////////////////////////////////////
            /// key
            /// 模型资源key配置（只做lua端enum注册）

            base.MapData(s);
            {
                // The first column after the base fields is stepped over, so ModelResourcePath
                // comes from the one after it.
                s.SkipField(LineIndex);
            }
            {
                s.Parse(LineIndex, ref ModelResourcePath);
            }
            {
                s.Parse(LineIndex, ref DeadMatPath);
            }
            {
                s.Parse(LineIndex, ref DeadMatDelayTime);
            }
            {
                // ModelAudioId is kept as a plain int; this class does not look it up in the model
                // audio table.
                s.Parse(LineIndex, ref ModelAudioId);
            }
            {
                s.Parse(LineIndex, ref BulletId);
            }
            {
                s.Parse(LineIndex, ref BaseTexturePath);
            }
            {
                s.Parse(LineIndex, ref BaseLowTexturePath);
            }

        }
    }
}
