/*
 * Shows the hall scene for the current level. Init turns on the decoration children under Parts up
 * to the current scene index, hides child "0" on the last scene, and writes the scene name with
 * its level. Refresh rewrites only the name from the same table row.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;
using GameObjectHelper = com.bribevex.SDK.GameObjectHelper;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminateHallSceneElementView : UIElementView
    {
        // 大厅场景 = TableTemplateHallScene.GroupId（ChangJing1~4），Max 为场景个数
        public enum enScene
        {
            SteamyForest = 3,
            Max = 4,
        }

        [AutoUIInject("BG/Bg1")] public Image Bg1;
        [AutoUIInject("BG/Bg2")] public Image Bg2;
        [AutoUIInject("Parts")] public Transform Parts;
        [AutoUIInject("Name")] public Text Name;
        public  int id;
        public EliminateHallSceneElementView(Transform elementViewTransform,
            EventTriggerListener.PointerDelegate onClickDelegate)
            : base(elementViewTransform, onClickDelegate)
        {
        }

        public void Init()
        {
            var sceneIndex = Singleton<EliminateModel>.Instance.GetSceneIndex();
            for (var i = 0; i < Parts.childCount; i++)
            {
                var child = Parts.GetChild(i);
                // Child names must parse as integers; the child with index n is shown once
                // sceneIndex reaches n.
                var index = StringUtils.ToInt(child.name);
                // On the last scene (index childCount - 1) child "0" is hidden. For example, with
                // 4 children and sceneIndex 3, child 0 is off and 1 to 3 are on.
                if (0 ==index&& sceneIndex == Parts.childCount-1)
                {
                    SDK.GameObjectHelper.SetActiveSilent(child.gameObject, false);
                    continue;    
                }

                SDK.GameObjectHelper.SetActiveSilent(child.gameObject, sceneIndex >=index);
            }

            // The row is looked up by Role.SceneLevel; if it is missing, Name keeps its text.
            var tableTemplateHallScene = ManagerMediator.DataManager.GetTableData<TableTemplateHallScene>(Singleton<EliminateModel>.Instance.Role.SceneLevel);
            if(tableTemplateHallScene==null)return ;
            // The localised scene name and the formatted level text are joined with a space.
            LanguageManager.SetText(Name,  StringUtils.LinkText(LanguageManager.ToContent(tableTemplateHallScene.NameId), " ", ManagerMediator.TextDict.GetString(TextDictType.Level2, tableTemplateHallScene.SceneLevel)));
        }

        public  void Refresh()
        {
            var tableTemplateHallScene = ManagerMediator.DataManager.GetTableData<TableTemplateHallScene>(Singleton<EliminateModel>.Instance.Role.SceneLevel);
            if(tableTemplateHallScene==null)return ;
            // Sets the name from NameId alone, with no level suffix.
            LanguageManager.SetText(Name,tableTemplateHallScene.NameId);
        }
    }
}
