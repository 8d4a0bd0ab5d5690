/*
 * Three components that, in Start, pass a sorting layer type derived from a RectTransform to
 * SortingLayerComponent.SetSortingLayer on their own game object, each with its own flag and order
 * arguments. ModelTopOfUI takes the RectTransform from its parent's hierarchy and its order
 * distance from OrderInModelDistance. The other two use their own required RectTransform.
 */
using com.bribevex.Common;

using UnityEngine;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 保证模型在Ui上层
    /// </summary>
    [SerializeField]
    public class ModelTopOfUI : MonoBehaviour
    {
        //距离UI的图层级数
        public int OrderInModelDistance;

        void Start()
        {
            // The search starts at the parent, so this object's own RectTransform is not used; if
            // none is found, an error is logged and no layer is set.
            RectTransform rectT = this.transform.parent.gameObject.GetComponentInParent<RectTransform>();
            if (null == rectT)
            {
                LogManager.LogError("Parent is not a ui");
                return;
            }
            GameObjectHelper.TouchComponent<SortingLayerComponent>(this.gameObject).SetSortingLayer(false,RectTransformHelper.GetSortingLayerType(rectT),1,OrderInModelDistance);
        }

    }

    [RequireComponent(typeof(RectTransform))]
    public class TopOfModelOnUI : MonoBehaviour
    {
        void Start()
        {
            GameObjectHelper.TouchComponent<SortingLayerComponent>(this.gameObject).SetSortingLayer(true, RectTransformHelper.GetSortingLayerType(this.gameObject.GetComponent<RectTransform>()), 2, 0);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class UIModelEffectTopOfModel : MonoBehaviour
    {
        void Start()
        {
            GameObjectHelper.TouchComponent<SortingLayerComponent>(this.gameObject).SetSortingLayer(false, RectTransformHelper.GetSortingLayerType(this.gameObject.GetComponent<RectTransform>()), 2, 0, true);
        }
    }
}
