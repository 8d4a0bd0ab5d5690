/*
 * Matches table names in the unpacked data against registered template types, builds one id-keyed
 * dictionary of row templates per matched table, and later runs every row's post-import step. The
 * loading path unpacks all tables, skips names absent from s_TableDefines, and for each row
 * passing CheckRow constructs a template from its line index, lets it read its fields from the
 * serializer, then stores it under its TemplateId. When given a non-null unpacker, loading ends by
 * setting DataManager's IsRegisterComplete flag, which the coroutine in DataManager polls before
 * it reinitialises config and calls AllTablePostImportData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using DataPacker;
using UnityEngine;
using Wintellect.PowerCollections;

namespace com.bribevex.shell
{
    public static class TableLoader
    {
        /// <summary>
        /// Keys are table names as stored in the packed data; values are the template types built
        /// once per row, so an unpacked table whose name is not listed here is never loaded.
        /// </summary>
        public static readonly IDictionary<string, Type> s_TableDefines = new Dictionary<string, Type>
        {
            { "shell_text_dict", typeof(TableTemplateShellTextDict) },
        };

        static public ICollection<string> AllTableNames { get { return s_TableDefines.Keys; } }

        static bool _isLoadAsync { get; set; }

        internal static void LoadTables(TableUnPacker tableUnPacker,
            IDictionary<Type, IDictionary<int, IData>> loadedTables, bool isAsync)
        {
            Common.LogManager.Log("Begin Load Tables");
            _isLoadAsync = isAsync;
            LoadTables(tableUnPacker, loadedTables);
        }

        static private void LoadTables(TableUnPacker tableUnPacker, IDictionary<Type, IDictionary<int, IData>> loadedTables)
        {
            if (tableUnPacker == null)
            {
                return;
            }

            // Clearing first means a refresh replaces every previously loaded table instead of
            // merging into it.
            loadedTables.Clear();

            tableUnPacker.UnpackAll();

            for (int index = 0; index < tableUnPacker.TableCount; index++)
            {
                var tableName = tableUnPacker.TableNames[index];
                if (s_TableDefines.ContainsKey(tableName))
                {
                    var tableType = s_TableDefines[tableName];
                    // If two unpacked tables map to the same type, only the first one encountered
                    // is kept.
                    if (!loadedTables.ContainsKey(tableType))
                    {
                        var tableContent = tableUnPacker.TableContents[index];
                        var tableSerializer = new TableSerializer(tableName, tableContent, tableUnPacker.StringCache);
                        var rowCount = tableSerializer.RowCount;
                        // A table with zero or negative rows is logged and left out of
                        // loadedTables, so later GetTable lookups for its type find nothing.
                        if (rowCount <= 0)
                        {
                            LogManager.LogError(tableName, ": invalid row count [", rowCount, "]");
                            continue;
                        }

                        // PowerCollections' OrderedDictionary keeps keys sorted, so iteration and
                        // DataManager's line-index lookups follow ascending TemplateId rather than
                        // the row order in the file.
                        var loadedTable = new Wintellect.PowerCollections.OrderedDictionary<int, IData>();

                        for (int lineIndex = 0, count = rowCount; lineIndex < count; ++lineIndex)
                        {
                            if (tableContent == null)
                            {
                                break;
                            }

                            if (lineIndex < 0)
                            {
                                continue;
                            }

                            if (!tableSerializer.CheckRow(lineIndex))
                            {
                                continue;
                            }

                            if (!s_TableDefines.ContainsKey(tableName))
                            {
                                LogManager.LogError("没有注册表格", tableName);
                                continue;
                            }

                            var template = ReflectionUtils.New(s_TableDefines[tableName], lineIndex) as ITableTemplateBase;
                            if (template == null)
                            {
                                LogManager.LogError("没有注册表格", tableName);
                                continue;
                            }

                            // TemplateId is filled in by MapData, so mapping must happen before
                            // the row is added under that id.
                            template.MapData(tableSerializer);
                            loadedTable.Add(template.TemplateId, template);
                        }

                        loadedTables.Add(tableType, loadedTable);
                    }
                }
            }

            Common.Singleton<DataManager>.Instance.IsRegisterComplete = true;
        }

        static public IEnumerator AllTablePostImportData(IDictionary<Type, IDictionary<int, IData>> loadedTables)
        {
            // Outside play mode the post-import step is skipped entirely.
            if (UnityEngine.Application.isPlaying == false)
            {
                yield break;
            }
            foreach (var itTable in loadedTables)
            {
                foreach (var itData in itTable.Value)
                {
                    // This runs only after every table is already in loadedTables.
                    itData.Value.PostImportData();
                }
            }
        }
    }
}
