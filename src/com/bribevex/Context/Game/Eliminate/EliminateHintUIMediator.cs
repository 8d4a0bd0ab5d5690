/*
 * Connects the eliminate hint popup's Cancel button to closing it. OnRegister subscribes the
 * view's click signal and maps Cancel to playing the close sound and dispatching a close for the
 * view's own UIName. OnRemove undoes this after the base removal.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Audio;
using com.bribevex.SDK.UI;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminateHintUIMediator : EliminateBaseUIMediator
    {
        [Inject]
        public EliminateHintUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);

            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                {
                    View.Cancel, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                        // The popup closes itself by its own UIName, so no caller has to know
                        // which screen it is.
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    }
                },
            };

            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            View.OnClickSignal.RemoveListener(OnClick);

            ViewEventTriggerActions = null; //在重写父类方法时候必须先等彻底移除父类监听再做移除类自己的监听。
        }
    }
}
