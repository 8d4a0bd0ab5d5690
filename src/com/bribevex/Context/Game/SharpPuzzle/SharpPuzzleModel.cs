/*
 * Holds the current puzzle round and the red-packet popup flags. The round is loaded from a JSON
 * string in GameRecord's role data and written back there. OnLoadData must run before SaveData,
 * because SaveData uses CurrentSharpPuzzleData directly and Clear sets it to null. For red
 * packets, RedPckageInit registers this model as RedPacketManager's listener, and CheckRedPackage
 * asks the manager to check unless one of the flags blocks it. onOpen opens a packet only after a
 * video plays to the end.
 */
using System;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.ChannelSDK;
using com.bribevex.Context.UI;
using com.bribevex.Context.Game.SharpPuzzle.Utils;
using com.bribevex.SDK.RedPacket;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class SharpPuzzleModel : Singleton<SharpPuzzleModel>, IModelSingleton, RedPacketListener
    {
        //当前一局的数据
        public CurrentSharpPuzzleData CurrentSharpPuzzleData;
        //当前要通过看视频增加的道具
        public ItemType currentItemType;
        //引导中不弹红包
        public bool canOpenRedPackage = true;
        //本次弹出的红包是否已拆开
        public bool HasOpenRedPacket;
        //上一次弹红包的服务器时间(毫秒)
        public long LastGetRedPacketTime;
        //是否弹出了大红包界面（此时不再检查红包）
        public bool IsPopupBigRedPacket;

        /// <summary>
        /// Resets only the red-packet flags; the round data is left untouched.
        /// </summary>
        public void Init()
        {
            canOpenRedPackage = true;
            HasOpenRedPacket = false;
            IsPopupBigRedPacket = false;
            LastGetRedPacketTime = 0;
        }

        public void Clear()
        {
            CurrentSharpPuzzleData = null;
        }

        public void OnLoadData()
        {
            // A negative RoleId is raised to 0 before the role's saved round is read.
            if (ManagerMediator.GameRecord.RoleId < 0)
            {
                ManagerMediator.GameRecord.RoleId = 0;
            }

            string json = ManagerMediator.GameRecord.Role.CurrentSharpPuzzleData;
            // Nulled first so that a failed parse leaves null and falls through to building a
            // fresh round below.
            CurrentSharpPuzzleData = null;
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    CurrentSharpPuzzleData = JsonUtility.FromJson<CurrentSharpPuzzleData>(json);
                }
                catch (Exception e)
                {
                    // A corrupt save is logged, not rethrown, and the player gets a new round
                    // instead.
                    LogManager.LogException(e);
                }
            }

            if (CurrentSharpPuzzleData == null)
            {
                CurrentSharpPuzzleData = new CurrentSharpPuzzleData();
                CurrentSharpPuzzleData.Reset();
                // Only a new round with GuideProgress 0 gets the guide layout from SetGuideCells.
                if (ManagerMediator.GameRecord.Role.GuideProgress == 0)
                {
                    CurrentSharpPuzzleData.SetGuideCells();
                }
            }
            else
            {
                // Parsed data gets Init rather than Reset, so the saved progress is kept.
                CurrentSharpPuzzleData.Init();
            }
        }

        //存储数据
        public void SaveData()
        {
            // Runs before ToJson so that the serialized string holds the packed rows.
            CurrentSharpPuzzleData.PackCellRows();
            ManagerMediator.GameRecord.Role.CurrentSharpPuzzleData = JsonUtility.ToJson(CurrentSharpPuzzleData);
            ManagerMediator.GameRecord.Save();
        }

        //复活：通知主界面
        public void Revive()
        {
            // Only dispatches GameReviveSignal; whoever listens to it does the revive work.
            Singleton<SharpPuzzleSignalManager>.Instance.ViewSignalManager.GameReviveSignal.Dispatch();
        }

        //红包预制体加载完成后初始化红包
        public void RedPckageInit()
        {
            if (RedPacketManager.Instance == null)
            {
                LogManager.LogError("RedPacketManager 未加载");
                return;
            }
            RedPacketManager.Instance.Init(this);
        }

        //检查是否触发红包
        public void CheckRedPackage()
        {
            // Skipped when the manager isn't loaded, while the big red packet screen is up, or
            // while canOpenRedPackage is false.
            if (RedPacketManager.Instance == null || IsPopupBigRedPacket || !canOpenRedPackage)
            {
                return;
            }
            RedPacketManager.Instance.CheckRedPacket();
        }

        //弹出大红包界面时停止检查，关闭时 RedPacketManager.RefreshState 会恢复
        public void StopCheckRedPackage()
        {
            IsPopupBigRedPacket = true;
        }

        public void onInitSuccess()
        {
            LogManager.Log("红包初始化成功", RedPacketManager.Instance.playerId);
            // Lets CheckRedPackage run again after StopCheckRedPackage blocked it.
            IsPopupBigRedPacket = false;
        }

        //点击拆红包：看完视频才拆
        public void onOpen()
        {
            // When no video is ready, loading starts and the player is told to retry; the packet
            // stays closed.
            if (!IdiomSDKManager.isVideoReady())
            {
                IdiomSDKManager.loadVideo();
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("视频还没准备好，请稍后再试");
                return;
            }

            // The first callback marks the packet opened and opens it; the second only shows a
            // failure prompt.
            IdiomSDKManager.showVideo(() =>
            {
                HasOpenRedPacket = true;
                RedPacketManager.Instance.OpenRedPacket();
            }, () =>
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("视频播放失败");
            });
        }

        /// <summary>
        /// Empty lifecycle hooks; this model does no work at these points.
        /// </summary>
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
