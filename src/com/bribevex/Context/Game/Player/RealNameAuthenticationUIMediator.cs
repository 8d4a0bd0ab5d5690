/*
 * Runs the real-name verification dialog used by anti-addiction. Cancel calls QuitApp on the
 * platform device, closes the dialog, and may open the anti-addiction UI. Sure checks the two
 * inputs locally, sends them to AntiAddictionManager, and on success routes by the returned age.
 * Tapping either input field opens the SDK keyboard seeded with that field's current text.
 */
using com.bribevex.Common;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using com.bribevex.ChannelSDK;
using UnityEngine;
using UnityEngine.UI;
namespace com.bribevex.Context.Game.Player
{
    using UI = com.bribevex.Context.UI;
    public class RealNameAuthenticationUIMediator : PlayerBaseUIMediator
    {
        [Inject]
        public RealNameAuthenticationUIView View { get; set; }

        /// <summary>
        /// The action map is filled before base.OnRegister is called, so it is already set when the
        /// base registration runs.
        /// </summary>
        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<SDK.UI.EventTriggerListener, Action>
                {
                    {
                        View.Cancel, () =>
                        {
                            UnitySingletonPersistent<SDK.PlatformDevice>.Instance.QuitApp();
                            // Opens the anti-addiction UI only when the anti-addiction state is on
                            // and this is not the first popup. In every case this dialog closes.
                            if (Singleton<SDK.AntiAddictionManager>.Instance.IsAntiAddictionState && !Singleton<SDK.AntiAddictionManager>.Instance.IsFirstPopupRealnameAuthentication)
                            {
                                UISignalManager.CloseUISignal.Dispatch(View.UIName);
                                UISignalManager.OpenUISignal.Dispatch(new UI.OpenUICommand.CommandParam()
                                {
                                    UIName = UI.UIDefine.Name.AntiAddiction,
                                });
                            }
                            else
                            {
                                UISignalManager.CloseUISignal.Dispatch(View.UIName);
                            }
                            // Cleared after the check above. Only the first cancel sees it true
                            // and skips opening the anti-addiction UI.
                            Singleton<SDK.AntiAddictionManager>.Instance.IsFirstPopupRealnameAuthentication = false;

                        }
                    },
                    {
                        View.Sure, () =>
                        {
                            // Local checks run before any SDK call. An empty name shows a prompt
                            // and stops.
                            if (string.IsNullOrEmpty(View.NameInputField.text))
                            {
                                UISignalManager.ShowPromptSignal.Dispatch("请输入姓名！");
                                return;
                            }
                            // Only the length is checked, so any 18-character text passes and 17
                            // characters are rejected with a prompt.
                            if (View.IDNumberInputField.text.Length != 18)
                            {
                                UISignalManager.ShowPromptSignal.Dispatch("请输入有效的身份证号！");
                                return;
                            }
                            // The callback reports success. On false nothing happens and the
                            // dialog stays open.
                            Singleton<SDK.AntiAddictionManager>.Instance.RealNameAuthentication(View.NameInputField.text, View.IDNumberInputField.text, (isOk) =>
                            {
                                if (isOk)
                                {
                                    // Age is read from the manager after success. At 17 the
                                    // anti-addiction UI opens over this still-open dialog. At 18
                                    // the dialog closes and the manager starts with true.
                                    if (Singleton<SDK.AntiAddictionManager>.Instance.Age < 18)
                                    {
                                        Singleton<UI.UISignalManager>.Instance.OpenUISignal.Dispatch(new UI.OpenUICommand.CommandParam()
                                        {
                                            UIName = UI.UIDefine.Name.AntiAddiction,
                                        });
                                    }
                                    else
                                    {
                                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                                        Singleton<SDK.AntiAddictionManager>.Instance.Start(true);
                                    }
                                }
                            });
                        }
                    },
                    {
                        View.NameClick,()=>
                        {
                            // The keyboard starts with the field's current text, or an empty
                            // string when the field is null or empty.
                            string content="";
                            if (!string.IsNullOrEmpty(View.NameInputField.text))
                            {
                                content=View.NameInputField.text;
                            }
                            AllSDKManager.ShowKeyboard(View.NameInputField,content);
                        }
                        
                    },
                    {
                        View.NumberClick,()=>
                        {
                            // Same as the name field, applied to the ID number field.
                            string content="";
                            if (!string.IsNullOrEmpty(View.IDNumberInputField.text))
                            {
                                content=View.IDNumberInputField.text;
                            }
                            AllSDKManager.ShowKeyboard(View.IDNumberInputField,content);
                        }
                        
                    },
                };

            base.OnRegister();
        }

        /// <summary>
        /// Base removal runs first, then the click listener is detached and the action map is
        /// dropped.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }
}
