/*
 * Draws one board cell. Refresh picks the icon's sprite, opacity and visibility from the cell
 * state and remembers the part template. SetPos places the cell on the grid from its column and
 * row. EliminateCell hides the icon, plays a smoke effect showing the score in the part's colour
 * and, when a colour goal is still open, flies a copy of the icon to the matching pass-condition
 * counter. Because EliminateCell reads both the view passed to Init and the template stored by
 * Refresh, those calls must come first.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminateCellElementView : UIElementView
    {
        [AutoUIInject("BG")] public Image Background;
        [AutoUIInject("Icon")] public Image Icon;
        /// <summary>
        /// Read only inside EliminateCell's fly-effect callbacks, so Init must run before a cell is
        /// eliminated with non-null oldColors.
        /// </summary>
        private EliminateMain2UIView _view;
        /// <summary>
        /// The template from the last Refresh. A Null-state refresh stores null, but it also
        /// disables the icon, which makes EliminateCell return before it reads this field.
        /// </summary>
        private TableTemplateParts _template;

        public EliminateCellElementView(Transform elementViewTransform,
            EventTriggerListener.PointerDelegate onClickDelegate)
            : base(elementViewTransform, onClickDelegate)
        {
        }

        public void Init(EliminateMain2UIView view)
        {
            _view = view;
        }
        
        public enum EliminateCellState
        {
            Null = 0,       // 空的
            Ready,          // 准备
            Sure,           // 确认放置
        }

        public void Refresh(EliminatePartData partData, EliminateCellState cellState, bool isPart, bool isHighlight)
        {
            // Passes a null template when partData is null. That only works for the Null state or
            // a non-part Ready state, because the other branches read the template's sprite ids.
            Refresh(partData == null ? null : partData.Template, cellState, isPart, isHighlight);
        }

        public void Refresh(TableTemplateParts template, EliminateCellState cellState, bool isPart, bool isHighlight)
        {
            switch (cellState)
            {
                case EliminateCellState.Null:
                    Icon.enabled = false;
                    break;
                case EliminateCellState.Ready:
                    Icon.enabled = true;
                    if (isPart)
                    {
                        // Preview of the part's own sprite at half opacity; isHighlight swaps in
                        // the highlight sprite.
                        Icon.color = new Color(1f, 1f, 1f, 0.5f);
                        RSpriteLoader.SetSprite(Icon, isHighlight ? template.HighlightSpirteId : template.SpriteId);
                    }
                    else
                    {
                        Icon.color = new Color(1f, 1f, 1f, 1f);
                        // A Ready cell that is not part of the piece shows the dashed outline
                        // sprite at full opacity and ignores the template.
                        RSpriteLoader.SetSprite(Icon, SpriteId.Panel_GuanQia_FangKuai_XuXian);
                    }

                    break;
                case EliminateCellState.Sure:
                    Icon.enabled = true;
                    Icon.color = new Color(1f, 1f, 1f, 1f);
                    RSpriteLoader.SetSprite(Icon, isHighlight ? template.HighlightSpirteId : template.SpriteId);
                    break;
            }

            // Stored for every state, including null, so EliminateCell always uses the most recent
            // template.
            _template = template;
        }

        /// <summary>
        /// 格子定位
        /// </summary>
        public void SetPos(int x, int y)
        {
            // Grid pitch is side length plus gap. For example, side 80 and gap 4 give 84, so cell
            // (2,3) sits at (168, -252); y is negated so rows run downward.
            var len = ManagerMediator.ConfigManager.GameConstantsConfig.CellLengthOfSide + ManagerMediator.ConfigManager.GameConstantsConfig.CellInterval;
            RectTransform.anchoredPosition = new Vector2(x * len, -y * len);
        }

        public void EliminateCell(int integral, int[] oldColors)
        {
            // Cells that are already empty return here, so eliminating the same cell twice plays
            // no second effect.
            if (!Icon.enabled) return;
            Icon.enabled = false;
            ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.SmokePuff, Transform).Play(
                viewGameObject =>
                {
                    if (viewGameObject == null) return;
                    // Shows the score tinted with the template's hex TextColor, which needs a "#"
                    // prefix to form a colour string.
                    viewGameObject.transform.Find("Text").GetComponent<Text>().text = StringUtils.FormatColor(integral.ToString(),"#" +_template.TextColor);
                    var renderer = viewGameObject.GetComponent<Renderer>();
                    // The effect texture path is built from the ColorType name and loaded
                    // asynchronously; on failure the error is logged and the material is left as
                    // it was.
                    string path = $"EffectsUI/Textures/{_template.ColorType.ToString()}.png";
                    RTextureLoader.Load(path, (ok, texture) =>
                    {
                        if (!ok)
                        {
                            LogManager.LogError("load faild: ", path);
                            return;
                        }
                        renderer.material.SetColor("_TintColor",
                            StringUtils.HexToColor(_template.TextColor));
                        renderer.material.SetTexture("_MainTex", texture);
                    });
                });
            // Callers that pass null, such as the drop view, get only the smoke effect and no
            // fly-to-goal animation.
            if (oldColors == null) return;
            var eliminateLevelTemplateData =
                ManagerMediator.DataManager.GetTableData<TableTemplateEliminateLevel>(Singleton<EliminateModel>.Instance
                    .DataLevel);
            if (eliminateLevelTemplateData == null) return;
            // Colors holds the level's required count for each colour. If it is not above the
            // count before this elimination (for example, need 10 and had 10), the goal is already
            // met and nothing flies; if 7 of 10 were collected, the fly effect plays.
            if (eliminateLevelTemplateData.Colors[(int)_template.ColorType] <=
                oldColors[(int)_template.ColorType]) return;
            // Flies from this icon to the pass-condition entry at ColorType + 1 (the list is
            // offset by one), and calls PerformActing on that entry when the flight completes.
            ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.EliminateCellFlyEffect).Play(
                viewGameObject =>
                {
                    if (viewGameObject == null) return;
                    RSpriteLoader.SetSprite(viewGameObject.transform.Find("Icon").GetComponent<Image>(),
                        _template.SpriteId);
                },
                viewGameObject =>
                {
                    _view.EliminatePassConditionView.ColorArrays[(int) _template.ColorType + 1].PerformActing();
                }, Icon.transform, _view.EliminatePassConditionView.ColorArrays[(int) _template.ColorType + 1].transform);
        }
    }
}
