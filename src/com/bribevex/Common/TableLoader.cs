/*
 * Turns the raw tables held by a TableUnPacker into typed row objects, then runs the follow-up
 * steps that need them. s_TableDefines maps each table name to the template class that reads its
 * rows. LoadTables walks the unpacked tables and builds one instance per valid row through that
 * map. It stores each table as an Id-to-row dictionary under the class's Type in the caller's
 * loadedTables. AllTablePostImportData runs afterwards on that same dictionary as a coroutine:
 * every row finishes its own setup, then managers that read table data are refreshed, spread over
 * several frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Wintellect.PowerCollections;
using UnityEngine;
using DataPacker;
using com.bribevex.Common;


namespace com.bribevex.Common
{
    /// <summary>
    /// Name: TableLoader
    /// Description: Table Loader
    /// </summary>
    public static class TableLoader
    {
        /// <summary>
        /// Registry from table name to template class. A table in the unpacked data whose name is
        /// not a key here is ignored by LoadTables. Rows are created by passing the row index to
        /// ReflectionUtils.New, which matches the (int lineIndex) constructors of the template
        /// classes.
        /// </summary>
        public static readonly IDictionary<string, Type> s_TableDefines = (new Dictionary<string, Type>
        {

			{"animation", typeof(TableTemplateAnimation)}
			,{"audio", typeof(TableTemplateAudio)}
			,{"chat_emoji", typeof(TableTemplateChatEmoji)}
			,{"client_guangbo", typeof(TableTemplateClientGuangbo)}
			,{"effect", typeof(TableTemplateEffect)}
			,{"loading", typeof(TableTemplateLoading)}
			,{"loading_text", typeof(TableTemplateLoadingText)}
			,{"message_box", typeof(TableTemplateMessageBox)}
			,{"model", typeof(TableTemplateModel)}
			,{"model_audio", typeof(TableTemplateModelAudio)}
			,{"parts", typeof(TableTemplateParts)}
			,{"scene", typeof(TableTemplateScene)}
			,{"sprite", typeof(TableTemplateSprite)}
			,{"text_dict", typeof(TableTemplateTextDict)}
			,{"voice", typeof(TableTemplateVoice)}
			,{"channel", typeof(TableTemplateChannel)}
			,{"chiji", typeof(TableTemplateChiji)}
			,{"eliminate_level", typeof(TableTemplateEliminateLevel)}
			,{"function", typeof(TableTemplateFunction)}
			,{"language", typeof(TableTemplateLanguage)}
			,{"hall_scene", typeof(TableTemplateHallScene)}
			,{"item", typeof(TableTemplateItem)}
			,{"item_buy", typeof(TableTemplateItemBuy)}
			,{"zhuan_pan", typeof(TableTemplateZhuanPan)}
			,{"puzzle_level", typeof(TableTemplatePuzzleLevel)}
			,{"puzzle_block", typeof(TableTemplatePuzzleBlock)}
			,{"puzzle_item", typeof(TableTemplatePuzzleItem)}
			,{"puzzle_title", typeof(TableTemplatePuzzleTitle)}
			,{"puzzle_zuhe", typeof(TableTemplatePuzzleZuhe)}
			});

		/// <summary>
		/// 得到所有表格名称
		/// </summary>
		public static ICollection<string> AllTableNames
		{
			// Lists the registered names only, not the tables actually present in the unpacked
			// data.
			get { return s_TableDefines.Keys; }
		}
        /// <summary>
        /// 根据表的名称获得Template的Type
        /// </summary>
        /// <param name="keys">表名</param>
        /// <returns></returns>
        public static Type TableTemplate(string keys)
        {
            Type type = null;
            // An unknown name logs an error and leaves type null, so callers get null rather than
            // an exception.
            if (!(s_TableDefines.TryGetValue(keys,out type)))
            {
                LogManager.LogError("find table error");
            }
            return type;
        }

		/// <summary>
		/// Loads the tables
		/// </summary>
		/// <param name="tableUnPacker">table packer.</param>
		public static void LoadTables(TableUnPacker tableUnPacker, IDictionary<Type, IDictionary<int, IData>> loadedTables)
        {
            LogManager.Log("Begin Load Tables");
            // A null unpacker returns before the try block, so IsRegisterComplete is not set on
            // this path.
            if (tableUnPacker == null)
                return;
            try
            {
                // Everything is unpacked up front. TableNames, TableContents and the serializer
                // input are then read by the same index, so one index addresses both a table's
                // name and its content.
                tableUnPacker.UnpackAll();	// 加载所有表格到内存
                for (int tableIndex = 0; tableIndex < tableUnPacker.TableCount; tableIndex++)
                {
                    string tableName = tableUnPacker.TableNames[tableIndex];
                    if (s_TableDefines.ContainsKey(tableName))
                    {
                        Type type = s_TableDefines[tableName];
                        // A Type already present in loadedTables is left as is, so calling
                        // LoadTables again on the same dictionary only adds tables that were not
                        // yet loaded.
                        if (loadedTables.ContainsKey(type))
                            continue;
                        List<List<UInt16>> tableConent = tableUnPacker.TableContents[tableIndex];
                        TableSerializer serializer = new TableSerializer(tableName, tableConent, tableUnPacker.StringCache);
                        // A table with no rows is logged and not added, so it gets no entry in
                        // loadedTables at all rather than an empty one.
                        if (serializer.RowCount <= 0)
                        {
                            LogManager.LogError(tableName, ": invalid row count [", serializer.RowCount, "]");
                            continue;
                        }
                        // The PowerCollections OrderedDictionary keeps rows sorted by TemplateId,
                        // not by their position in the table.
                        Wintellect.PowerCollections.OrderedDictionary<int, IData> templates = new Wintellect.PowerCollections.OrderedDictionary<int, IData>();

                        for (int rowNum = 0, lineCount = serializer.RowCount; rowNum < lineCount; rowNum++)
                        {
                            // Rows rejected by CheckRow are skipped without a log.
                            if (tableConent == null || rowNum < 0 || !serializer.CheckRow(rowNum))
                                continue;
                            if (!s_TableDefines.ContainsKey(tableName))
                            {
                                LogManager.LogError("没有注册表格", tableName);
                                continue;
                            }
                            // The row index is the only constructor argument. If the result is not
                            // an ITableTemplateBase, the row is dropped with an error.
                            var template = ReflectionUtils.New(s_TableDefines[tableName], rowNum) as ITableTemplateBase;
                            if (template == null)
                            {
                                LogManager.LogError("没有注册表格", tableName);
                                continue;
                            }
                            template.MapData(serializer);
                            // On a duplicate TemplateId the first row keeps the slot and later
                            // ones are only logged. For example, rows with Ids 5, 7, 5 leave two
                            // entries.
                            if (templates.ContainsKey(template.TemplateId))
                            {
                                LogManager.LogError("表格存在相同Id table :", tableName, "  Id: ", template.TemplateId);
                            }
                            else
                            {
                                KeyValuePair<int, IData> element = new KeyValuePair<int, IData>(template.TemplateId, template);
                                templates.Add(element);
                            }

                        }
                        loadedTables.Add(type, templates);

                    }
                }

                // Set after all tables are processed. The catch block sets it too, so a failure
                // part way still marks registration complete while loadedTables holds only the
                // tables finished before the exception.
                ManagerMediator.DataManager.IsRegisterComplete = true;

            }
            catch (Exception e)
            {
                ManagerMediator.DataManager.IsRegisterComplete = true;
                LogManager.LogError(e);

            }
        }

		//获得表格数据之后对表格数据进行调用
		public static IEnumerator AllTablePostImportData (IDictionary<Type, IDictionary<int, IData>> loadedTables)
		{

            // Outside play mode the coroutine ends at once, so no PostImportData or manager
            // refresh runs.
            if (!Application.isPlaying)
            {
                yield break;
            }

            // Every row of every loaded table gets PostImportData in a single frame before any
            // manager is refreshed. Rows that aggregate into static data, such as the
            // TableTemplateParts weights, are therefore done before TextDict is reinitialised.
            foreach (var item in loadedTables)
            {
                foreach (var itemKv in item.Value)
                {
                    itemKv.Value.PostImportData();
                }
            }

            ManagerMediator.TextDict.ReInit();
            // Each yield return null hands control back to Unity for one frame, so the steps below
            // run on later frames in this order.
            yield return null;

			ManagerMediator.DailyRefreshTimeManager.OnLoadTable();
            yield return null;
            ManagerMediator.CentreServerDailyRefreshTimeManager.OnLoadTable();
            yield return null;
            // CalcSpriteIndex and the release-build logging flag run last, after both
            // daily-refresh managers have seen the tables.
            TableTemplateSprite.CalcSpriteIndex();
            LogManager.Instance.DebugLogInReleaseBuild = ManagerMediator.ConfigManager.ClientConfig.DebugLogInReleaseBuild;
            yield return null;
		}
	}
}
