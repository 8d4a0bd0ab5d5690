using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.bribevex.Common;
using DataPacker;
using Wintellect.PowerCollections;

namespace com.bribevex.shell
{
    public class DataManager : Common.Singleton<DataManager>
    {
        public ConfigManager ConfigManager { get; private set; }

        public bool IsRegisterComplete { get; set; }

        private readonly IDictionary<Type, IDictionary<int, IData>> _loadedDatas =
            new Dictionary<Type, IDictionary<int, IData>>(TableLoader.AllTableNames.Count);

        private Pair<Type, List<int>> _tempTemplateIds = new Pair<Type, List<int>>(null, new List<int>());

        public DataManager()
        {
            ConfigManager = new ConfigManager();
        }

        public IEnumerator RegisterAsync(bool isRefresh = false, bool isAsync = false)
        {
            yield return null;
            Register(isRefresh, isAsync);
            while (!IsRegisterComplete)
            {
                yield return null;
            }

            yield return null;
            ConfigManager.ReInit();
            yield return null;
            yield return TableLoader.AllTablePostImportData(_loadedDatas);
        }

        public void Register(bool isRefresh = false, bool isAsync = false)
        {
#if !Res_Reload
            Common.Singleton<LogManager>.Instance.PrintWatch("ConfigManager.ReInit");

            if (_loadedDatas.Count > 0 && !isRefresh)
            {
                return;
            }
#endif


            var asset = RTextAssetLoader.LoadToMemory("Bytes/ShellAllTableData.bytes");
            if (asset == null)
            {
                LogManager.LogError("读取表格文件失败", "Bytes/ShellAllTableData.bytes");
                IsRegisterComplete = true;
                return;
            }

            TableUnPacker tableUnPacker = new TableUnPacker(asset);
            Common.Singleton<LogManager>.Instance.PrintWatch("UnpackTable");

            IsRegisterComplete = false;

            _loadedDatas.Clear();
            _tempTemplateIds.First = null;
            _tempTemplateIds.Second.Clear();
            TableLoader.LoadTables(tableUnPacker, _loadedDatas, isAsync);
            Common.Singleton<LogManager>.Instance.PrintWatch("LoadTables");
        }


        // 获得表格行数
        public int GetTableRowCount<T>() where T : ITableTemplateBase
        {
            var table = GetTable<T>();
            if (table == null)
            {
                return 0;
            }

            return table.Count;
        }

        public int GetTableRowCount(Type tableType)
        {
            var table = GetTable(tableType);
            if (table == null)
            {
                return 0;
            }

            return table.Count;
        }

        public ICollection<int> GetTableIds<T>() where T : ITableTemplateBase
        {
            var table = GetTable<T>();
            if (table == null)
            {
                return null;
            }

            return table.Keys;
        }

        public ICollection<int> GetTableIds(Type tableType)
        {
            var table = GetTable(tableType);
            if (table == null)
            {
                return null;
            }

            return table.Keys;
        }


        public void TableTemplatesForeach<T>(Action<T> action, Func<T, bool> checkStop = null)
            where T : TableTemplateBase
        {
            var tabel = GetTable<T>();
            if (tabel == null)
            {
                return;
            }

            foreach (var data in tabel.Values)
            {
                var template = data as T;
                if (template == null)
                {
                    LogManager.LogError(typeof(T), "表格定义错误");
                    continue;
                }

                if (checkStop != null && checkStop(template))
                {
                    break;
                }

                if (action != null)
                {
                    action(template);
                }
            }
        }


        public IEnumerator TableTemplatesForeachAsync<T>(Func<T, IEnumerator> action, Func<T, bool> checkStop = null)
            where T : TableTemplateBase
        {
            var tabel = GetTable<T>();
            if (tabel == null)
            {
                yield break;
            }

            foreach (var data in tabel.Values)
            {
                var template = data as T;
                if (template == null)
                {
                    LogManager.LogError(typeof(T), "表格定义错误");
                    continue;
                }

                if (checkStop != null && checkStop(template))
                {
                    break;
                }

                if (action != null)
                {
                    ContextEntranceUtils.StaticStartCoroutine(action(template));
                }
            }
        }

        public void TableTemplatesForeach(Type tableType, Action<ITableTemplateBase> action,
            Func<ITableTemplateBase, bool> checkStop = null)
        {
            var tabel = GetTable(tableType);
            if (tabel == null)
            {
                return;
            }

            foreach (var data in tabel.Values)
            {
                var template = data as ITableTemplateBase;
                if (template == null)
                {
                    LogManager.LogError(tableType, "表格定义错误");
                    continue;
                }

                if (checkStop != null && checkStop(template))
                {
                    break;
                }

                if (action != null)
                {
                    action(template);
                }
            }
        }

        // 根据行数获得表格数据
        public T GetTableDataByLine<T>(int lineIndex) where T : TableTemplateBase
        {
            var table = GetTable<T>();
            if (table == null)
            {
                LogManager.LogError("表格", typeof(T), "中找不到第", lineIndex, "行");
                return null;
            }

            var tempIds = GenerateTempTemplateIds(typeof(T));
            if (tempIds == null || lineIndex < 0 || lineIndex >= tempIds.Count)
            {
                LogManager.LogError("表格", typeof(T), "中找不到第", lineIndex, "行");
                return null;
            }

            return table[tempIds[lineIndex]] as T;
        }


        private List<int> GenerateTempTemplateIds(Type tableType)
        {
            var table = GetTable(tableType);
            if (table == null)
            {
                LogManager.LogError("表格", tableType, "中找不到");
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


        // 根据Id获得表格数据
        public T GetTableData<T>(int id) where T : TableTemplateBase
        {
            var table = GetTable<T>();
            if (table != null && table.ContainsKey(id))
            {
                return table[id] as T;
            }

            LogManager.LogError("表格", typeof(T), "中找不到Id", id);
            return null;
        }

        public ITableTemplateBase GetTableData(Type tableType, int id)
        {
            var table = GetTable(tableType);
            if (table != null && table.ContainsKey(id))
            {
                return table[id] as ITableTemplateBase;
            }

            LogManager.LogError("表格", tableType, "中找不到Id", id);
            return null;
        }

        // 获得表格行数
        public int GetTableLine<T>(int id) where T : TableTemplateBase
        {
            var table = GetTable<T>();
            if (table == null || !table.ContainsKey(id))
            {
                return -1;
            }

            int line = 0;
            TableTemplatesForeach<T>(null, (template) =>
            {
                if (template.TemplateId == id)
                {
                    return true;
                }

                ++line;
                return false;
            });

            return line;
        }

        // 获得前一个表格数据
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

        // 获得后一个表格数据
        public T GetPostTableData<T>(int id) where T : TableTemplateBase
        {
            int line = GetTableLine<T>(id);
            if (line < 0 || line >= GetTableRowCount<T>() - 1)
            {
                return null;
            }

            return GetTableDataByLine<T>(line + 1);
        }

        // 获得之前所有的表格数据
        public List<T> GetTablePreDatas<T>(int id) where T : TableTemplateBase
        {
            int line = GetTableLine<T>(id);
            if (line < 0 || line >= GetTableRowCount<T>())
            {
                LogManager.LogError("表格", typeof(T), "中找不到Id", id);
                return null;
            }

            var datas = new List<T>();
            for (int i = 0; i <= line; ++i)
            {
                datas.Add(GetTableDataByLine<T>(i));
            }

            return datas;
        }

        // 获得第一个表格数据
        public T GetTableFirstData<T>() where T : TableTemplateBase
        {
            return GetTableDataByLine<T>(0);
        }

        // 获得最后第一个表格数据
        public T GetTableLastData<T>() where T : TableTemplateBase
        {
            return GetTableDataByLine<T>(GetTableRowCount<T>() - 1);
        }

        public bool IsTableContainsRow<T>(int id) where T : ITableTemplateBase
        {
            var table = GetTable<T>();
            if (table == null)
            {
                LogManager.LogError("表格没有加载", typeof(T));
                return false;
            }

            return table.ContainsKey(id);
        }

        public IDictionary<int, IData> GetTable<T>() where T : ITableTemplateBase
        {
            var key = typeof(T);
            return GetTable(key);
        }

        public IDictionary<int, IData> GetTable(Type tableType)
        {
            IDictionary<int, IData> datas;
            if (!_loadedDatas.TryGetValue(tableType, out datas))
            {
                LogManager.LogError("找不到表格", tableType);
            }

            return datas;
        }


        public IList<int> FindTableIds<T>(Predicate<T> match) where T : TableTemplateBase
        {
            var foundIds = new List<int>();
            TableTemplatesForeach<T>((template) =>
            {
                if (match(template))
                {
                    foundIds.Add(template.TemplateId);
                }
            });
            return foundIds;
        }

        public int FindFirstTableId<T>(Predicate<T> match) where T : TableTemplateBase
        {
            int firstId = -1;
            TableTemplatesForeach<T>((template) =>
            {
                if (match(template))
                {
                    firstId = (template.TemplateId);
                }
            }, (template) => { return -1 != firstId; });

            return firstId;
        }

        public IList<List<int>> GetOrderedIdsByPreKey<T>() where T : TableTemplateBase, IPreOrdered<int>
        {
            Dictionary<int, int> dictionaryHelper = new Dictionary<int, int>();
            var table = GetTable<T>();
            List<int> heads = new List<int>();
            TableTemplatesForeach<T>((template) =>
            {
                var preOrdered = template as IPreOrdered<int>;
                if (preOrdered == null)
                {
                    return;
                }

                if (table.ContainsKey(preOrdered.Pre))
                {
                    dictionaryHelper.Add(preOrdered.Pre, preOrdered.Current);
                }
                else
                {
                    heads.Add(preOrdered.Current);
                }
            });

            if (heads.Count <= 0)
            {
                return null;
            }

            List<List<int>> orderList = new List<List<int>>();

            foreach (var head in heads)
            {
                var findPre = head;
                var newOrderList = new List<int>();
                orderList.Add(newOrderList);

                newOrderList.Add(findPre);
                int current;
                while (dictionaryHelper.TryGetValue(findPre, out current))
                {
                    newOrderList.Add(current);
                    findPre = current;
                }
            }

            return orderList;
        }

        public string GetShellTextString(ShellTextDictType shellTextDictType, params object[] param)
        {
            var shellTextTemplate = GetTableData<TableTemplateShellTextDict>((int)shellTextDictType);

            if (shellTextTemplate != null)
            {
                if (param != null)
                {
                    return StringUtils.FormatUIString(shellTextTemplate.Text, param);
                }

                return shellTextTemplate.Text;
            }

            return string.Empty;
        }
    }
}
