/*
 * Routes the main puzzle screen's input and shared signals to its view. The revive, restart, add
 * item and red packet refresh signals call view methods; add item is dispatched by the item panel
 * after a watched video. Taps on pause, the three item buttons and the two guide listeners each
 * map to one view call. OnRemove removes the same four signal listeners that OnRegister added.
 */
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using com.bribevex.SDK;
using com.bribevex.SDK.Audio;
using com.bribevex.Context.Game.SharpPuzzle.Utils;
using com.bribevex.SDK.RedPacket;
using com.bribevex.ChannelSDK;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class SharpPuzzleMainUIMediator : SharpPuzzleBaseUIMediator
    {
        [Inject]
        public SharpPuzzleMainUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            SignalManager.ViewSignalManager.GameReviveSignal.AddListener(View.Revive);
            SignalManager.ViewSignalManager.RestartSignal.AddListener(View.Restart);
            SignalManager.ViewSignalManager.AddItemSignal.AddListener(View.AddItem);
            SignalManager.ViewSignalManager.IdiomMainUIRedPacketRefreshSignal.AddListener(View.RefreshRedPacket);
            // The entries are keyed by listener, so each button must be a distinct object, or the
            // initializer throws on a duplicate key.
            ViewEventTriggerActions = new System.Collections.Generic.Dictionary<SDK.UI.EventTriggerListener, Action>
            {
                {View.Pause,()=>
                    {
                        View.ClickPause();
                    }
                },
                {View.ThunderBtn,()=>
                    {
                        // Each item button passes its own ItemType into one shared UseItem path.
                        View.UseItem(ItemType.ThunderItem);
                    }
                },
                {View.CollectorBtn,()=>
                    {
                        View.UseItem(ItemType.CollectorItem);
                    }
                },
                {View.GrinderBtn,()=>
                    {
                        View.UseItem(ItemType.GrinderItem);
                    }
                },
                {View.RegularGuideStartBtn ,()=>
                    {
                        // The guide start button and the craft tip both advance the guide through
                        // the same Action call.
                        View.GuideManager.Action();
                    }
                },
                {View.CraftTipListener ,()=>
                    {
                        View.GuideManager.Action();
                    }
                }
            };
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            SignalManager.ViewSignalManager.GameReviveSignal.RemoveListener(View.Revive);
            SignalManager.ViewSignalManager.RestartSignal.RemoveListener(View.Restart);
            SignalManager.ViewSignalManager.AddItemSignal.RemoveListener(View.AddItem);
            SignalManager.ViewSignalManager.IdiomMainUIRedPacketRefreshSignal.RemoveListener(View.RefreshRedPacket);
            ViewEventTriggerActions = null;
        }
    }
}
