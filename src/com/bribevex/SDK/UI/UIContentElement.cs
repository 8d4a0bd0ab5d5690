/*
 * Marks a pooled child with its data index and its owning content. Once WrapContent is set,
 * assigning DataIndex moves the element to the content's position for that index, renames it,
 * activates it, and dispatches the initialise signal for non-negative indices or the destroy
 * signal for negative ones.
 */
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// UIContent元素
    /// </summary>
    [DisallowMultipleComponent]
    public class UIContentElement : AutoInjectUI
    {
        [SerializeField]
        private int _dataIndex;

        private UIContent _wrapContent;

        // 生命周期
        private void OnDestroy()
        {
            _wrapContent = null;
        }

        public UIContent WrapContent
        {
            set
            {
                _wrapContent = value;
            }
        }

        public int DataIndex
        {
            get
            {
                return _dataIndex;
            }
            set
            {
                _dataIndex = value;
                if (_wrapContent == null)
                {
                    return;
                }

                transform.localPosition = _wrapContent.GetLocalPositionByDataIndex(_dataIndex);
                // Single-digit values are zero-padded: 7 becomes "07", 12 stays "12", and -1
                // becomes "0-1".
                gameObject.name = _dataIndex < 10 ? "0" + _dataIndex : _dataIndex.ToString();
                GameObjectHelper.SetActiveSilent(gameObject, true);

                if (_dataIndex >= 0)
                {
                    _wrapContent.OnInitializeElementSignal.Dispatch(gameObject, _dataIndex);
                }
                else
                {
                    _wrapContent.OnDestroyElementSignal.Dispatch(gameObject, _dataIndex);
                }
            }
        }
    }
}
