/*
 * Checks the game's data layer against its packed tables and configs. The first test queries rows
 * by id and by line, neighbouring rows, first and last rows, predicate searches and array cells.
 * It also covers the shell text dictionary and the null answers for a table or id that is missing.
 * The second test feeds a hand-made pack through TableLoader. The third reads configs from the
 * pack, then from override files that it removes again. The last reads texts by dictionary type
 * and by language id, including through a LanguageHelper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.shell;
using DataPacker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using DataManager = com.bribevex.Common.DataManager;

namespace Game.Tests
{
    public class DataTests
    {
        [Fact]
        public void TableQueriesAnswerFromThePacks()
        {
            GameSession.Start();
            DataManager data = ManagerMediator.DataManager;
            Assert.Equal("Sound/Button.mp3", data.GetTableData<TableTemplateAudio>(200000).Comment);
            Assert.Equal(200000, data.GetTableDataByLine<TableTemplateAudio>(1).TemplateId);
            Assert.Equal(1, data.GetTableLine<TableTemplateAudio>(200000));
            Assert.Equal(100000, data.GetPreTableData<TableTemplateAudio>(200000).TemplateId);
            Assert.Equal(200001, data.GetPostTableData<TableTemplateAudio>(200000).TemplateId);
            // GetTablePreDatas includes the given row itself: for 200000 it returns 100000 and
            // then 200000, in table order.
            Assert.Equal(new[] { 100000, 200000 }, data.GetTablePreDatas<TableTemplateAudio>(200000).ConvertAll(t => t.TemplateId));
            Assert.Null(data.GetPreTableData<TableTemplateAudio>(100000));
            Assert.Equal(1, data.GetTableFirstData<TableTemplateHallScene>().TemplateId);
            // The last hall-scene row's id equals the row count. FindFirstTableId returns the id
            // of the first matching row in table order.
            Assert.Equal(data.GetTableRowCount<TableTemplateHallScene>(), data.GetTableLastData<TableTemplateHallScene>().TemplateId);
            Assert.Equal(7, data.FindFirstTableId<TableTemplateHallScene>(t => t.GroupId == 2));
            // Group 1 holds six rows and group 2 starts at id 7.
            Assert.Equal(6, data.FindTableIds<TableTemplateHallScene>(t => t.GroupId == 1).Count);
            Assert.Equal(new[] { 3, 3, 2, 2, 1, 1 }, data.GetTableData<TableTemplatePuzzleLevel>(1).CombineWeight);
            // This text comes from the shell DataManager singleton, not from ManagerMediator's
            // table DataManager. The cast picks an entry by its raw enum value.
            Assert.Equal("无法链接热更服务器，是否重连?", Singleton<com.bribevex.shell.DataManager>.Instance.GetShellTextString((ShellTextDictType)8));
            // The arguments are formatted into the entry, with the floats 1.5 and 3 written to two
            // decimals as 1.50 and 3.00.
            Assert.Equal("下载补丁 a 1.50M/3.00M", Singleton<com.bribevex.shell.DataManager>.Instance.GetShellTextString(ShellTextDictType.DownloadPatch, "a", 1.5f, 3f));

            // A table that no pack holds and an id that the table lacks take the code's error path: null.
            Assert.Null(data.GetTable<TableTemplateShellTextDict>());
            Assert.Null(data.GetTableData<TableTemplateShellTextDict>(1));
            Assert.Null(data.GetTableData<TableTemplateAudio>(12345));
            // IsTableContainsRow answers false for a table no pack holds.
            Assert.False(data.IsTableContainsRow<TableTemplateShellTextDict>(1));
        }

        [Fact]
        public void TableSerializerKeepsRowZeroAsReferenceAndReadsEmptyAndArrayCells()
        {
            GameSession.Start();
            // The pack text is a leading line, the table name, a line of two numbers, and then
            // tab-separated rows that use '|' between array items.
            string pack = "1\npuzzle_level\n3\t11\n"
                + "1\t10\t500\t300\t0\t1|2|3|4\t4|4\t3\t1\t3\t3|3\n"
                + "2\t\t1500\t400\t0\t\t4\t\t2\t3\t7\n"
                + "3\t12\t1500\t400\t0\t1|1\t4\t3\t2\t3\n";
            var tables = new Dictionary<Type, IDictionary<int, IData>>();
            // LoadTables fills the dictionary passed in, keyed by row type and then by id, from a
            // TableUnPacker over the UTF-8 bytes.
            com.bribevex.Common.TableLoader.LoadTables(new TableUnPacker(Encoding.UTF8.GetBytes(pack)), tables);
            var rows = tables[typeof(TableTemplatePuzzleLevel)];
            // The lines carry ids 1, 2 and 3, but only 1 and 2 come out as rows.
            Assert.Equal(new[] { 1, 2 }, new List<int>(rows.Keys));
            var first = (TableTemplatePuzzleLevel)rows[1];
            Assert.Equal(new[] { 1, 2, 3, 4 }, first.LengthWeight);
            Assert.Equal(new[] { 4, 4 }, first.LengthMax);
            var second = (TableTemplatePuzzleLevel)rows[2];
            // On the second line, empty numeric cells read as -1, an empty array cell reads as an
            // empty array, and a lone 7 reads as the one-item array [7].
            Assert.Equal(-1, second.ScoreRatio);
            Assert.Equal(-1, second.LeastRow);
            Assert.Empty(second.LengthWeight);
            Assert.Equal(new[] { 7 }, second.CombineWeight);
        }

        [Fact]
        public void ConfigsComeFromThePackUnlessUpdateConfigOverridesThem()
        {
            GameSession.Start();
            ConfigManager configs = ManagerMediator.ConfigManager;
            // Before any override the values come from the pack: cell length 80, version 1.0.0 for
            // the shell bundle, and no affiche before login.
            Assert.Equal(80, configs.GameConstantsConfig.CellLength);
            Assert.Same(configs.GameConstantsConfig, configs.GetConfig<GameConstantsConfig>("game_constants"));
            Assert.Equal("1.0.0", ConfigManager.AppInfoConfig.GetAppByBundleID("com.bribevex.shell").Version);
            Assert.Equal("本地服", configs.ServerListConfig.GetShowServerInfo(1).Name);
            Assert.False(configs.AfficheConfig.IsShowBeforeLogin);

            Directory.CreateDirectory(Path.GetDirectoryName(PathUtils.UpdateConfigPath));
            // The update-config text names game_constants and gives JSON for two of its fields.
            // After ReInit both take these values.
            File.WriteAllText(PathUtils.UpdateConfigPath, "1\ngame_constants\n{\"CellLength\":96,\"MaxTiLiCount\":9}\n");
            // The server list file replaces the pack's list, so index 1 becomes the entry named in
            // this JSON.
            File.WriteAllText(PathUtils.ServerListFilePath, "{\"_infos\":[{\"Index\":1,\"Name\":\"存档服\",\"Id\":1,\"IsShow\":1,\"Group\":1}],\"_groups\":[{\"Id\":1,\"Name\":\"推荐\"}]}");
            try
            {
                configs.ReInit();
                Assert.Equal(96, configs.GameConstantsConfig.CellLength);
                Assert.Equal(9, configs.GameConstantsConfig.MaxTiLiCount);
                Assert.True(configs.ClientConfig.DebugLogInReleaseBuild);
                Assert.Equal("存档服", configs.ServerListConfig.GetShowServerInfo(1).Name);
            }
            finally
            {
                // Deleting the files and running ReInit inside finally means even a failed
                // assertion leaves the pack values for other tests. The check after the block
                // shows cell length back at 80.
                File.Delete(PathUtils.UpdateConfigPath);
                File.Delete(PathUtils.ServerListFilePath);
                configs.ReInit();
            }
            Assert.Equal(80, configs.GameConstantsConfig.CellLength);

            // the login's notice: the affiche comes from the download server into the archive
            File.Delete(PathUtils.AfficheFilePath);
            // Deleting the file first makes its reappearance prove the coroutine wrote it.
            // RunUntil steps the host until the condition holds or the limit of 10 passes, and its
            // result must be true.
            ContextEntranceUtils.StaticStartCoroutine(configs.LoadAffichey());
            Assert.True(TestHost.RunUntil(() => File.Exists(PathUtils.AfficheFilePath), 10f));
        }

        [Fact]
        public void TextsComeByTextDictTypeAndByLanguageId()
        {
            GameSession.Start();
            // Percent formats its two arguments as a fraction: 3 and 5 give 3/5.
            Assert.Equal("3/5", ManagerMediator.TextDict.GetString(TextDictType.Percent, 3, 5));
            Assert.Equal("金币", LanguageManager.ToContent(21001));
            // An id the language table lacks gives an empty string, not null.
            Assert.Equal(string.Empty, LanguageManager.ToContent(99999));

            var go = new GameObject("LanguageHelperHost");
            // The object stays inactive while the helper's Labels and Ids lists are filled. Only
            // after SetActive(true) does the label show the text of id 21004.
            go.SetActive(false);
            var label = go.AddComponent<Text>();
            var helper = go.AddComponent<LanguageHelper>();
            helper.Labels.Add(label);
            helper.Ids.Add(21004);
            go.SetActive(true);
            Assert.Equal("体力", label.text);
            // SetText writes straight to the label, replacing the text the helper set.
            LanguageManager.SetText(label, 21003);
            Assert.Equal("换一换", label.text);
            UnityEngine.Object.Destroy(go);
            // Destroy takes effect over later frames, so the host runs on for 0.05 before the test
            // ends.
            TestHost.Frames(0.05f);
        }
    }
}
