/*
 * Row class for the client broadcast table, plus a static index of its rows. MapData skips one
 * column, then reads the content text id, channel type, priority, client flag, time strings and
 * the control flag. After loading, InitData walks every row through DataManager and keys each one
 * by its TemplateId cast to ClientGuangBoType. It also registers Main-channel rows as default
 * entries in GuangBoModel. ClearData empties the index again.
 */
using com.bribevex.Context.Game.GuangBo;
using com.bribevex.SDK;
using DataPacker;
using System.Collections.Generic;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
	public partial class TableTemplateClientGuangbo  : TableTemplateBase
    {


        public string Content
        {
            get
            {
                // The text is looked up from ContentId on every read; nothing is stored on the
                // row.
                return LanguageManager.ToContent(ContentId);
            }
        }

		/// <summary>
		/// 广播内容enum
		/// </summary>
        public int ContentId;
		/// <summary>
		/// 广播频道类型
		/// </summary>
        public GuangBoDefine.GuangBoChannelType GuangBoChannelType;
		/// <summary>
		/// 优先级
		/// </summary>
        public int Priority;
		/// <summary>
		/// 是否为客户端广播
		/// </summary>
        public bool IsClientGuangBo;
		/// <summary>
		/// 广播时间
		/// </summary>
        public string[] GuangBoTimes;
		/// <summary>
		/// 是否可以控制开关
		/// </summary>
        public bool IsCanControl;

        /// <summary>
        /// Filled only by InitData. Dictionary.Add throws on a repeated key, which LoadTables'
        /// duplicate-Id check prevents within one table.
        /// </summary>
        public static readonly Dictionary<GuangBoDefine.ClientGuangBoType,TableTemplateClientGuangbo> sClientGuangBoDic = new Dictionary<GuangBoDefine.ClientGuangBoType, TableTemplateClientGuangbo>();

        public static bool IsInitedData
        {
            // True as soon as InitData has added at least one row. An empty table leaves it false,
            // and ClearData makes it false again.
            get { return sClientGuangBoDic.Count > 0; }
        }
        public TableTemplateClientGuangbo(int lineIndex) : base(lineIndex)
        {

        }

        public override void MapData(ITableSerializer s)
        {
            ///////////////////////////////////////////////////
            //字段数量顺序：7
            /////////////////////////////////////////////////

            base.MapData(s);
            {
                s.SkipField(LineIndex);
            }
            {
                s.Parse(LineIndex, ref ContentId);
            }
            {
                s.Parse(LineIndex, ref GuangBoChannelType, TypeUtils.GetEnumInvalid<GuangBoDefine.GuangBoChannelType>());
            }
            {
                s.Parse(LineIndex, ref Priority);
            }
            {
                s.Parse(LineIndex, ref IsClientGuangBo);
            }
            {
                // Broadcast times are kept as raw strings; nothing in this class parses them
                // further.
                s.Parse(LineIndex, ref GuangBoTimes);
            }
            {
                s.Parse(LineIndex, ref IsCanControl);
            }

        }

		/// <summary>
		/// Left empty, so this table does no work during AllTablePostImportData; its static index
		/// is built by InitData instead.
		/// </summary>
		public override void PostImportData()
		{
		}

		public static void InitData()
        {
            sClientGuangBoDic.Clear();
            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateClientGuangbo>(tableRow =>
            {
                sClientGuangBoDic.Add((GuangBoDefine.ClientGuangBoType)tableRow.TemplateId, tableRow);

                // Each Main-channel row adds a new GuangBoInfo built from true, its own broadcast
                // type and the row's control flag.
                if (tableRow.GuangBoChannelType == GuangBoDefine.GuangBoChannelType.Main)
                {
                    GuangBoModel.Instance.DefaultChannelGuangBoInfos.Add(new GuangBoInfo(true, (GuangBoDefine.ClientGuangBoType)tableRow.TemplateId, tableRow.IsCanControl));
                }
            });
        }

        public static void ClearData()
        {
            sClientGuangBoDic.Clear();
        }
    }
}
