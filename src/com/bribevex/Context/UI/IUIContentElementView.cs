using System.Collections;
using UnityEngine;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// The async wait returns an IEnumerator, so it can run as a Unity coroutine after the elements
    /// are initialized.
    /// </summary>
    public interface IUIContentElementView
    {
        /// <summary> 元素预设资源路径. </summary>
        string GetElementPrefabResourcePath();

        /// <summary> 数量. </summary>
        int ElementCount();

        /// <summary> 元素初始化. </summary>
        /// <param name="go">element 节点.</param>
        /// <param name="dataIndex">数据索引号.</param>
        void OnInitializeElement(GameObject go, int dataIndex);

        /// <summary> 等待元素初始化完成. </summary> 
        IEnumerator WaitForFinishInitializeElementAsync();
    }
}
