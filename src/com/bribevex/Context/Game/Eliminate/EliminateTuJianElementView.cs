/*
 * Draws one entry of the collection book for one hall scene. Refresh maps a zero-based list index
 * to a scene id and compares it with the model's current scene. Earlier scenes show as complete,
 * the current one shows a partial fill and a progress text, and later ones show a placeholder. A
 * tap on the icon opens the details UI with the scene id stored by the last Refresh. A scene id
 * with no table entry only shows the NoOpen overlay.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminateTuJianElementView : AutoInjectUI
    {
        [AutoUIInject("Icon")] public Image Icon;

        [AutoUIInject("Icon/Value")] public Image IconValue;

        [AutoUIInject("Name")] public Text Name;

        [AutoUIInject("Progress")] public Text Progress;

        /// <summary>
        /// Icon and Click bind to the same object, so the icon image is the tap target.
        /// </summary>
        [AutoUIInject("Icon")] public EventTriggerListener Click;

        [AutoUIInject("CanGetReward")] public GameObject CanGetReward;

        [AutoUIInject("NoOpen")] public GameObject NoOpen;

        /// <summary>
        /// Set by Refresh and read by the click handler; before any Refresh the handler would send
        /// 0.
        /// </summary>
        private int _sceneId;

        protected override void OnRegister()
        {
            base.OnRegister();
            ViewEventTriggerActions.Add(Click, () =>
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                {
                    UIName = UIDefine.Name.EliminateTuJianDetails,
                    ShowParams = new object[] { _sceneId }
                });
            });
        }

        public void Refresh(int index)
        {
            // List index 0 is scene 1, index 1 is scene 2, and so on.
            _sceneId = index + 1;
            // On a missing key only NoOpen is turned on and the method returns, so the name,
            // sprites, fill and badge keep whatever they showed before.
            if (!TableTemplateHallScene.HallSceenDic.ContainsKey(_sceneId))
            {
                LogManager.LogError("TableTemplateHallScene.HallSceenDic not key: ", _sceneId);
                GameObjectHelper.SetActiveSilent(NoOpen, true);
                return;
            }

            GameObjectHelper.SetActiveSilent(NoOpen, false);
            // The first row of the scene's list supplies the display name.
            var data = TableTemplateHallScene.HallSceenDic[_sceneId][0];
            // The completed-frame sprite name is built from the scene id; for scene 3 it ends in
            // "Lv3".
            var icon = "Panel_TuJian_TuJianKuang_WanCheng_Lv" + _sceneId;
            var now = Singleton<EliminateModel>.Instance.CurrentSceneId;
            //当前关卡
            GameObjectHelper.SetActiveSilent(Progress.gameObject, _sceneId == now);
            if (_sceneId < now)
            {
                IconValue.fillAmount = 1;
                // The reward badge shows until this scene's id has been added to the role's
                // claimed box list.
                GameObjectHelper.SetActiveSilent(CanGetReward,
                    !Singleton<EliminateModel>.Instance.Role.GetBoxSceneIds.Contains(_sceneId));
                LanguageManager.SetText(this.Name, data.NameId);
                RSpriteLoader.SetSprite(Icon, icon);
                RSpriteLoader.SetSprite(IconValue, icon);
            }
            else if (_sceneId == now)
            {
                var curIndex = Singleton<EliminateModel>.Instance.GetSceneIndex();
                // The fill is the share of the scene's rows reached. With curIndex 2 and 5 rows it
                // is (2 + 1) / 5 = 0.6.
                IconValue.fillAmount =
                    MathUtils.SafeDivideFloat(curIndex + 1f, TableTemplateHallScene.HallSceenDic[_sceneId].Count);
                // The badge needs the fill to be exactly 1, which happens when curIndex + 1 equals
                // the row count.
                GameObjectHelper.SetActiveSilent(CanGetReward,
                    IconValue.fillAmount == 1 &&
                    !Singleton<EliminateModel>.Instance.Role.GetBoxSceneIds.Contains(_sceneId));
                // The Percent text gets the count reached and the total row count, such as 3 and
                // 5.
                LanguageManager.SetText(Progress,
                    ManagerMediator.TextDict.GetString(TextDictType.Percent, curIndex + 1,
                        TableTemplateHallScene.HallSceenDic[_sceneId].Count));
                LanguageManager.SetText(this.Name, data.NameId);
                RSpriteLoader.SetSprite(Icon, icon);


                RSpriteLoader.SetSprite(IconValue, icon);
            }
            else
            {
                // Later scenes get a full fill with the undiscovered sprite on both images and a
                // "? ? ?" name, which hides the real name.
                IconValue.fillAmount = 1;
                GameObjectHelper.SetActiveSilent(CanGetReward, false);
                LanguageManager.SetText(this.Name, "? ? ?");
                RSpriteLoader.SetSprite(Icon, SpriteId.Panel_TuJian_TuJianKuang_WeiFaXian);
                RSpriteLoader.SetSprite(IconValue, SpriteId.Panel_TuJian_TuJianKuang_WeiFaXian);
            }
        }
    }
}
