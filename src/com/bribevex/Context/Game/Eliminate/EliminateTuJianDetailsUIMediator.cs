/*
 * Mediator for the gallery detail screen; it maps the Cancel and Get buttons to actions. Get marks
 * the scene's box as claimed, saves, tells the gallery to refresh and shows the box animation.
 * After a 0.2 second wait it opens the reward screen for the current turntable entry. That
 * screen's callback stops the box wobble, hides the box and slides the description into place.
 */
using System.Collections.Generic;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using strange.extensions.mediation.impl;
using com.bribevex.Common;
using com.bribevex.SDK;
using strange.extensions.signal.impl;
using com.bribevex.Context.UI;
using System;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminateTuJianDetailsUIMediator : EliminateBaseUIMediator
    {
        [Inject]
        public EliminateTuJianDetailsUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                {
                    View.Cancel,
                    ()=>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    }
                },
                {
                    View.Get,
                    ()=>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // The scene id is recorded in the claimed list that the detail view checks
                        // with Contains.
                        Singleton<EliminateModel>.Instance.Role.GetBoxSceneIds.Add(View.SceneId);
                        // Saved at once, so the claim is stored before any reward screen opens.
                        Singleton<EliminateModel>.Instance.SaveData();
                        SignalManager.ViewSignalManager.EliminateTuJianRefreshSignal.Dispatch();
                        GameObjectHelper.SetActiveSilent(View.BoxTween, true);

                        // The empty task with a 0.2 second delay only serves as a wait before the
                        // Start callback runs.
                        ManagerMediator.TaskQueueManager.Create(ToString()).AddTaskQueue(()=>
                        {

                        }, 0.2f).Start(()=>
                        {
                            int turntableIndex = Model.GetTurntableIndex();
                            // The table row is the turntable index plus one, e.g. index 2 reads
                            // row 3.
                            TableTemplateZhuanPan zhuanPan = ManagerMediator.DataManager.GetTableData<TableTemplateZhuanPan>(turntableIndex + 1);
                            UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
                            {
                                UIName = UIDefine.Name.GetSomethingSuccess,
                                ShowParams = new object[]{ zhuanPan.ItemId, zhuanPan.Count, true, (Action)(() =>
                                {
                                    // The callback kills the wobble started by SetBox before
                                    // hiding the box, so no tween keeps running on a hidden
                                    // object.
                                    View.StopSequence();
                                    GameObjectHelper.SetActiveSilent(View.Box, false);
                                    View.SmartScrollViewTween.PerformActing();
                                })}
                            });
                        });
                    }
                }
            };

            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            View.OnClickSignal.RemoveListener(OnClick);

            ViewEventTriggerActions = null;
        }
    }
}
