/*
 * Loads packed table data into an in-memory store keyed by table type and row id, then answers
 * lookups by id, by position and by predicate. RegisterAsync is a coroutine that clears the store
 * and loads its sources one after another: an optional update file first, then the public, client
 * and language tables. It waits on IsRegisterComplete between stages, then runs
 * ConfigManager.ReInit and the post-import pass. Every query goes through GetTable, which logs and
 * returns null for a type that was not loaded. Positional queries depend on the order of a table's
 * keys, which GenerateTempTemplateIds caches for one table type at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DataPacker;
using System.IO;
using com.bribevex.SDK;
using Object = UnityEngine.Object;
using UnityEngine;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
    public sealed class DataManager
    {
        public TextDict TextDict { get; private set; }
        public ConfigManager ConfigManager { get; private set; }
    
        /// <summary>
        /// Acts as a handshake with the load callbacks in RegisterAsync: each stage keeps yielding
        /// until it reads true here.
        /// </summary>
        public bool IsRegisterComplete { get; set; }
        /// <summary>
        /// The outer key is the table template type and the inner key is the row id. Capacity is
        /// presized to the number of known table names, and every load stage writes into this one
        /// dictionary.
        /// </summary>
        private readonly IDictionary<Type, IDictionary<int, IData>> _loadedDatas = new Dictionary<Type, IDictionary<int, IData>>(TableLoader.AllTableNames.Count);


        /// <summary>
        /// 使用在pre返回相同tableType的映射逻辑时的缓存Id量
        /// </summary>
        private Pair<Type, List<int>> _tempTemplateIds = new Pair<Type, List<int>>(null, new List<int>());

        /// <summary>
        /// Both helpers start empty; ConfigManager is refilled near the end of RegisterAsync, and
        /// TextDict by its own ReInit.
        /// </summary>
        public DataManager()
        {
            TextDict = new TextDict();
            ConfigManager = new ConfigManager();
        }

        public IEnumerator RegisterAsync()
        {
            // Yields one frame before any work, so nothing is loaded in the frame that starts the
            // coroutine.
            yield return null;
            Singleton<LogManager>.Instance.PrintWatch("ConfigManager.ReInit");

            // Clearing the store and nulling the cached key type forces GenerateTempTemplateIds to
            // rebuild from the new tables instead of returning ids of old ones.
            _loadedDatas.Clear();
            _tempTemplateIds.First = null;
            // The update table file is read from disk only if it exists, and it is loaded before
            // the packaged public, client and language tables.
            if (File.Exists(PathUtils.UpdateTableDataPath))
            {
                RTextAssetLoader.LoadToBytesAnyPath(PathUtils.UpdateTableDataPath, (isOK, obj) =>
                    {
                        if (!isOK || obj == null)
                        {
                            LogManager.LogError("读取表格文件失败", PathUtils.UpdateTableDataPath);
                            IsRegisterComplete = true;
                            return;
                        }
                        TableUnPacker unpacker = new TableUnPacker(obj);
                        Singleton<LogManager>.Instance.PrintWatch("UnpackUpdateTable");
                        // Cleared before the unpacked data goes to TableLoader.LoadTables, so the
                        // loop below keeps yielding until IsRegisterComplete is set true again; on
                        // a failed read this callback sets it true itself so the wait ends.
                        IsRegisterComplete = false;
                        TableLoader.LoadTables(unpacker, _loadedDatas);
                        Singleton<LogManager>.Instance.PrintWatch("LoadUpdateTables");
                    });
                // Polls once per frame until the current stage reports completion.
                while (!IsRegisterComplete)
                {
                    yield return null;
                }
            }

            RTextAssetLoader.LoadToMemory(PathUtils.PublicTableFileResourcePath, false, (isOK, obj) =>
                {
                    if (!isOK || obj == null)
                    {
                        LogManager.LogError("读取表格文件失败", PathUtils.PublicTableFileResourcePath);
                        IsRegisterComplete = true;
                        return;
                    }
                    TableUnPacker unpacker = new TableUnPacker(obj);
                    Singleton<LogManager>.Instance.PrintWatch("UnpackPublicTable");
                    IsRegisterComplete = false;
                    TableLoader.LoadTables(unpacker, _loadedDatas);
                    Singleton<LogManager>.Instance.PrintWatch("LoadPublicTables");
                }, false);
            while (!IsRegisterComplete)
            {
                yield return null;
            }

            RTextAssetLoader.LoadToMemory(PathUtils.ClientTableFileResourcePath, false, (isOK, obj) =>
                {
                    if (!isOK || obj == null)
                    {
                        LogManager.LogError("读取表格文件失败", PathUtils.ClientTableFileResourcePath);
                        return;
                    }
                    TableUnPacker unpacker = new TableUnPacker(obj);
                    Singleton<LogManager>.Instance.PrintWatch("UnpackClientTable");
                    IsRegisterComplete = false;
                    TableLoader.LoadTables(unpacker, _loadedDatas);
                    Singleton<LogManager>.Instance.PrintWatch("LoadClientTables");
                }, false);
            while (!IsRegisterComplete)
            {
                yield return null;
            }

            RTextAssetLoader.LoadToMemory(PathUtils.LanguageTableFileResourcePath, false, (isOK, obj) =>
            {
                if (!isOK || obj == null)
                {
                    LogManager.LogError("读取表格文件失败", PathUtils.LanguageTableFileResourcePath);
                    return;
                }
                TableUnPacker unpacker = new TableUnPacker(obj);
                Singleton<LogManager>.Instance.PrintWatch("UnpackLanguageTable");
                IsRegisterComplete = false;
                TableLoader.LoadTables(unpacker, _loadedDatas);
                Singleton<LogManager>.Instance.PrintWatch("LoadLanguageTables");
            }, false);    
            while (!IsRegisterComplete)
            {
                yield return null;
            }
            yield return null;
            
            // Runs only after all table stages have finished, so ConfigManager reads the full
            // store; the post-import pass then runs as a nested coroutine over the same store.
            ConfigManager.ReInit(); 
            yield return null;
            yield return TableLoader.AllTablePostImportData(_loadedDatas);
        }

        /// <summary>
        /// Returns 0 both for an empty table and for a type that is not loaded; GetTable logs the
        /// latter.
        /// </summary>
        public int GetTableRowCount<T>() where T : ITableTemplateBase
        {
            IDictionary<int, IData> table = GetTable<T>();
            if (table == null)
                return 0;
            return table.Count;
        }

        public int GetTableRowCount(Type tableType)
        {
            IDictionary<int, IData> table = GetTable(tableType);
            if (table == null)
                return 0;
            return table.Count;
        }
        
        /// <summary>
        /// Returns null, not an empty collection, when the type is not loaded.
        /// </summary>
        public ICollection<int> GetTableIds<T>() where T : ITableTemplateBase
        {
            IDictionary<int, IData> table = GetTable<T>();
            if (table == null)
                return null;
            return table.Keys;
        }
        
        public ICollection<int> GetTableIds(Type tableType)
        {
            IDictionary<int, IData> table = GetTable(tableType);
            if (table == null)
                return null;
            return table.Keys;
        }

        /// <summary>
        /// Visits rows in the table's value order. Rows that are not a T are logged and skipped.
        /// checkStop is tested before action, so the row that ends the walk is never passed to
        /// action.
        /// </summary>
        public void TableTemplatesForeach<T>(Action<T> action, Func<T, bool> checkStop = null) where T : TableTemplateBase
        {
            var table = GetTable<T>();
            if (table == null)
                return;
            foreach (IData iTemplate in table.Values)
            {
                T template = iTemplate as T;
                if (template == null)
                {
                    LogManager.LogError(typeof(T), "表格定义错误");
                    continue;
                }
                if (checkStop != null && checkStop(template))
                    return;
                if (action != null)
                    action(template);
            }
        }

        /// <summary>
        /// Starts action for each row as its own coroutine and waits for none of them, so yielding
        /// on this enumerator ends once all have been started, not once they finish.
        /// </summary>
        public IEnumerator TableTemplatesForeachAsync<T>(Func<T, IEnumerator> action, Func<T, bool> checkStop = null)
            where T : TableTemplateBase
        {
            var table = GetTable<T>();
            if (table == null)
                yield break;
            foreach (IData iTemplate in table.Values)
            {
                T template = iTemplate as T;
                if (template == null)
                {
                    LogManager.LogError(typeof(T), "表格定义错误");
                    continue;
                }
                if (checkStop != null && checkStop(template))
                    break;
                if (action != null)
                    ContextEntranceUtils.StaticStartCoroutine(action(template));
            }
        }
        
        /// <summary>
        /// The same walk keyed by a runtime Type, with rows cast to ITableTemplateBase instead of a
        /// generic T.
        /// </summary>
        public void TableTemplatesForeach(Type tableType, Action<ITableTemplateBase> action,
            Func<ITableTemplateBase, bool> checkStop = null)
        {
            var table = GetTable(tableType);
            if (table == null)
                return;
            foreach (IData iTemplate in table.Values)
            {
                ITableTemplateBase template = iTemplate as ITableTemplateBase;
                if (template == null)
                {
                    LogManager.LogError(tableType, "表格定义错误");
                    continue;
                }
                if (checkStop != null && checkStop(template))
                    return;
                if (action != null)
                    action(template);
            }
        }

        public T GetTableDataByLine<T>(int lineIndex) where T : TableTemplateBase
        {
            IDictionary<int, IData> table = GetTable<T>();
            if (table == null)
            {
                LogManager.LogError("表格", (typeof(T)), "中找不到第", lineIndex, "行");
                return null;
            }
            List<int> ids = GenerateTempTemplateIds(typeof(T));
            if (ids == null || lineIndex < 0 || lineIndex >= ids.Count)
            {
                LogManager.LogError("表格", (typeof(T)), "中找不到第", lineIndex, "行");
                return null;
            }
                
            return table[ids[lineIndex]] as T;
        }

        /// <summary>
        /// Runtime-Type version of the positional lookup, returning the row as TableTemplateBase.
        /// </summary>
        public TableTemplateBase GetTableDataByLine(Type type, int lineIndex)
        {
            IDictionary<int, IData> table = GetTable(type);
            if (table == null)
            {
                LogManager.LogError("表格", type, "中找不到第", lineIndex, "行");
                return null;
            }
            List<int> ids = GenerateTempTemplateIds(type);
            if (ids == null || lineIndex < 0 || lineIndex >= ids.Count)
            {
                LogManager.LogError("表格", type, "中找不到第", lineIndex, "行");
                return null;
            }
                
            return table[ids[lineIndex]] as TableTemplateBase;
        }

        /// <summary>
        /// Keeps one shared list holding the keys of the last requested table and refills it only
        /// when a different type is asked for, so alternating between two tables rebuilds it on
        /// every call. Callers receive the cached list itself, and RegisterAsync invalidates it by
        /// nulling the stored type.
        /// </summary>
        public List<int> GenerateTempTemplateIds(Type tableType)
        {
            IDictionary<int, IData> table = GetTable(tableType);
            if (table == null)
            {
                LogManager.LogError("表格", tableType, "找不到");
                return null;
            }
            if (tableType != _tempTemplateIds.First)
            {
                _tempTemplateIds.First = tableType;
                _tempTemplateIds.Second.Clear();
                _tempTemplateIds.Second.AddRange(table.Keys);
            }
            return _tempTemplateIds.Second;
        }

        /// <summary>
        /// Logs and returns null when the table is missing or has no row with this id; a row of
        /// another type also comes back null from the as cast.
        /// </summary>
        public T GetTableData<T>(int id) where T : TableTemplateBase
        {
            IDictionary<int, IData> table = GetTable<T>();
            if (table != null && table.ContainsKey(id))
                return table[id] as T;

            LogManager.LogError("表格", typeof(T), "中找不到Id", id);
            return null;
        }

        public ITableTemplateBase GetTableData(Type tableType, int id)
        {
            IDictionary<int, IData> table = GetTable(tableType);
            if (table != null && table.ContainsKey(id))
                return table[id] as ITableTemplateBase;

            LogManager.LogError("表格", tableType, "中找不到Id", id);
            return null;
        }
        
        /// <summary>
        /// 获取id所在表格的行数
        /// </summary>
        public int GetTableLine<T>(int id) where T : TableTemplateBase
        {
            IDictionary<int, IData> table = GetTable<T>();
            if (table == null)
            {
                return -1;
            }
            if(!table.ContainsKey(id))
            {
                return -1;
            }
            int lineNum = 0;
            TableTemplatesForeach<T>(null, (template) =>
                {
                    if (template.TemplateId == id)
                    {
                        return true;
                    }
                    lineNum++;
                    return false;
                });
            return lineNum;
        }

        public T GetPreTableData<T>(int id) where T : TableTemplateBase
        {
            int line = GetTableLine<T>(id);
            if (line <= 0 || line >= GetTableRowCount<T>())
            {
                LogManager.LogError("表格", typeof(T), "中找不到Id", id);
                return null;
            }
            return GetTableDataByLine<T>(line - 1);
        }

        public T GetPostTableData<T>(int id) where T : TableTemplateBase
        {
            int line = GetTableLine<T>(id);
            if (line < 0 || line >= GetTableRowCount<T>()-1)
            {
                return null;
            }
            return GetTableDataByLine<T>(line + 1);
        }

        /// <summary>
        /// Returns every row from position 0 up to and including the row with this id, so id 7 in
        /// rows 5, 7, 9 gives rows 5 and 7.
        /// </summary>
        public List<T> GetTablePreDatas<T>(int id) where T : TableTemplateBase
        {
            int line = GetTableLine<T>(id);
            if (line < 0 || line >= GetTableRowCount<T>())
            {
                LogManager.LogError("表格", typeof(T), "中找不到Id", id);
                return null;
            }
            List<T> tRes = new List<T>();
            for (int i = 0; i <= line; i++)
            {
                tRes.Add(GetTableDataByLine<T>(i));
                
            }
            return tRes;
        }

        public T GetTableFirstData<T>() where T : TableTemplateBase
        {
            return GetTableDataByLine<T>(0);
        }

        /// <summary>
        /// On an empty or missing table the position becomes -1, which GetTableDataByLine rejects
        /// with a logged error and null.
        /// </summary>
        public T GetTableLastData<T>() where T : TableTemplateBase
        {
            return GetTableDataByLine<T>(GetTableRowCount<T>() - 1);
        }

        /// <summary>
        /// Unlike GetTableData, a missing id returns false silently; only an unloaded table
        /// produces an error log.
        /// </summary>
        public bool IsTableContainsRow<T>(int id) where T : ITableTemplateBase
        {
            IDictionary<int, IData> table = GetTable<T>();
            if (table != null)
            {
                return table.ContainsKey(id);
            }
            LogManager.LogError("表格没有加载", typeof(T));
            return false;
        }

        public IDictionary<int, IData> GetTable<T>() where T : ITableTemplateBase
        {
            Type type = typeof(T);
            return GetTable(type);
        }

        /// <summary>
        /// TryGetValue leaves templates null on a miss, so callers must handle a null table after
        /// the error is logged.
        /// </summary>
        public IDictionary<int, IData> GetTable(Type tableType)
        {
            IDictionary<int, IData> templates;
            if (!_loadedDatas.TryGetValue(tableType, out templates))
            {
                LogManager.LogError("找不到表格", tableType);
            }
            return templates;
        }
        
        /// <summary>
        /// 返回所有满足match条件的表格数据Id，为空则条件没有查找到的数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public IList<int> FindTableIds<T>(Predicate<T> match) where T : TableTemplateBase
        {
            // Collects ids in visit order; an unloaded table yields an empty list, not null.
            List<int> foundIds = new List<int>();
            
            TableTemplatesForeach<T>(template =>
            {
                if (match(template))
                    foundIds.Add(template.TemplateId);
            });
            
            return foundIds;
        }
        
        /// <summary>
        /// 返回第一个满足match条件的表格数据Id，为-1则条件没有查找到的数据
        /// </summary>
        public int FindFirstTableId<T>(Predicate<T> match) where T : TableTemplateBase
        {
            // Stops one row after the first match, because checkStop runs before action. Example:
            // for rows 5, 7, 9 with only 7 matching, firstId becomes 7 and the walk stops when 9
            // is checked.
            int firstId = -1;
            
            TableTemplatesForeach<T>(template =>
            {
                if (match(template))
                    firstId = template.TemplateId;
            },template => -1 != firstId);

            return firstId;
        }
        
        /// <summary>
        /// 当有Pre的表来存储前后关系的顺序时，将其还原
        /// </summary>
        public IList<List<int>> GetOrderedIdsByPreKey<T>() where T : TableTemplateBase, IPreOrdered<int>
        {
            // Maps each Pre that exists as a table key to the Current that follows it; rows whose
            // Pre is not a table key start a chain.
            Dictionary<int, int> dictionaryHelper = new Dictionary<int, int>();
            IDictionary<int, IData> table = GetTable<T>();
            List<int> heads = new List<int>();
            TableTemplatesForeach<T>(template =>
            {
                var preOrdered = template as IPreOrdered<int>;
                if (preOrdered == null)
                    return;
                if (table.ContainsKey(preOrdered.Pre))
                {
                    // A second row pointing at the same Pre is logged and its link is dropped, so
                    // only the first row seen keeps that successor slot.
                    if (dictionaryHelper.ContainsKey(preOrdered.Pre))
                    {
                        LogManager.LogError("dictionaryHelper exit key : ", preOrdered.Pre);
                        return;
                    }
                    
                    dictionaryHelper.Add(preOrdered.Pre, preOrdered.Current);
                }
                else
                {
                    heads.Add(preOrdered.Current);
                }
            });

            // With no head there is no chain start, so the method returns null instead of an empty
            // list.
            if (heads.Count <= 0)
            {
                return null;
            }
            
            var result = new List<List<int>>();
            
            // Each chain follows the map from its head until a value has no successor. Example: in
            // a table with ids 1, 2 and 3, rows with (Pre, Current) of (0,1), (1,2) and (2,3) give
            // heads [1] and map {1:2, 2:3}, so the result is [[1, 2, 3]].
            foreach (int head in heads)
            {
                List<int> ids = new List<int>();
                result.Add(ids);
                int pre = head;
                ids.Add(pre);
                int current;
                while (dictionaryHelper.TryGetValue(pre, out current))
                {
                    ids.Add(current);
                    pre = current;
                }
            }

            return result;
        }
    }
}
