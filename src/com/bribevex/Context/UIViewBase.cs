using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;
using strange.extensions.injector.impl;
using com.bribevex.SDK;

namespace com.bribevex.Context
{
    /// <summary>
    /// UI界面显示基类 所有UI界面都通过该类实现挂载到对应的游戏物体上
    /// </summary>
    public abstract class UIViewBase : ViewBase
    {
    }
}
