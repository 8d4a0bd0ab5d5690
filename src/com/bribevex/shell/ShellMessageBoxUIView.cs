/*
 * Shows a shell message box with a tip and routes the confirm or cancel click to the callback
 * given at the last Show.
 */
using com.bribevex.Common;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.shell
{
    //提示框
    public class ShellMessageBoxUIView : MonoBehaviour
    {
        public Text Tip;
        public Action<bool> ClickAction;

        public void Show(ShellTextDictType textDictType, Action<bool> click)
        {
            Show(Singleton<DataManager>.Instance.GetShellTextString(textDictType), click);
        }

        public void Show(string tip, Action<bool> click)
        {
            ClickAction = click;
            gameObject.SetActive(true);
            // A null or empty tip leaves the previous text in place.
            if (!String.IsNullOrEmpty(tip))
            {
                Tip.text = tip;
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Does nothing if no callback is set.
        /// </summary>
        public void Click(bool isConfirm)
        {
            if (null == ClickAction)
            {
                return;
            }
            ClickAction(isConfirm);
        }
    }
}
