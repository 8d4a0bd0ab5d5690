/*
 * Holds the eliminate game's shared state: the part list built from the parts table, the current
 * board and the role record. It also derives three values from them: the level row to play, the
 * scene group and the TiLi recovery time. Init fills the part list and then calls LoadData, so the
 * list exists before any board load or part draw uses it. Clear, the login and scene hooks and
 * Tick have empty bodies.
 */
using System.Collections.Generic;
using Wintellect.PowerCollections;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Context.Game.Eliminate
{
    public partial class EliminateModel : Singleton<EliminateModel>, IModelSingleton
    {
        public int DataLevel
        {
            get
            {
                // Past the last level row, play switches to RandomTargetLevel, which NextLevel
                // redraws from the level table. Below that, TargetLevel is used as the row id
                // itself.
                if (Role.TargetLevel > ManagerMediator.DataManager.GetTableRowCount<TableTemplateEliminateLevel>())
                {
                    return Role.RandomTargetLevel;
                }
                else
                {
                    return Role.TargetLevel;
                }
            }
        }
        //所有预制体
        public List<EliminatePartData> EliminatePartDatas = new List<EliminatePartData>();
        //当前的关卡数据
        public CurrentEliminateData CurrentEliminateData;
        //角色配置
        public RoleSetting Role;
        //当前场景id
        public int CurrentSceneId
        {
            get {
                TableTemplateHallScene tableHallScene = ManagerMediator.DataManager.GetTableData<TableTemplateHallScene>(Role.SceneLevel);
                // A SceneLevel with no row falls back to the group of the table's last row.
                if (tableHallScene == null)
                {
                    return ManagerMediator.DataManager.GetTableLastData<TableTemplateHallScene>().GroupId;
                }
                else
                {
                    return tableHallScene.GroupId;
                }
            }
        }
        //体力恢复剩余时间
        public long RemainRecoverTiLiTime {
            get {
                // This is one less than the time left until RecoverTiLiEndTime, as reported by the
                // time manager.
                return ManagerMediator.SystemTimeManager.GetCurrentTimeToTargerTime(Role.RecoverTiLiEndTime)-1;
            }
        }

        public void Init()
        {
            // Adds one part entry per parts table row, in table order. GetEliminatePartDatas picks
            // entries by position, so this order matters.
            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateParts>((TableTemplateParts tableRow) =>
            {
                EliminatePartDatas.Add(new EliminatePartData(tableRow));
            });
            LoadData();
        }

        public void Clear()
        {
    
        }

        public void OnLoadData()
        {

        }

        public void OnHumanLoginBefore()
        {
        }

        public void OnHumanLogin()
        {
        }

        public void OnHumanLoginAfter()
        {
        }

        public void AfterEnterHallScene()
        {
        }

        public void Tick(float deltaTimeInSecond)
        {
        }
    }
}
