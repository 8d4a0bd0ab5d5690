using System.Collections.Generic;
using UnityEngine;
using com.bribevex.Common;
using System.Linq;
using IFix;
using System;

namespace com.bribevex.Context.UI
{
public class UIRedPointManager : Singleton<UIRedPointManager>
{
    private readonly Dictionary<int, RedPoint> RedPointsDictionary = new Dictionary<int, RedPoint>();

    private class RedPoint
    {
        public int LastId;//父节点
        public int SelfId;//自身序号
        public bool IsShow;//是否显示
        public List<int> NodeIdList;//子节点
    }


    /// <summary>
    /// 设置红点显示或关闭
    /// </summary>
    /// <param name="id">红点序号</param>
    /// <param name="show">true表示显示，false表示关闭</param>
    public void SetRedPoint(RedPointNameDefine.RedPointNameType id, bool show)
    {
        SetRedPoint((int)id, show);
    }
    public void SetRedPoint(int id, bool show)
    {
        RedPoint ophair;
        RedPointsDictionary.TryGetValue(id, out ophair);
        if (ophair != null)
        {
            if (ophair.IsShow == show) return;

            ophair.IsShow = show;
            if (show)
            {
                SetRedPointShow(ophair.SelfId);
            }
            else
            {
                SetRedPointFalse(ophair.LastId);
            }
        }
        else
        {
            LogManager.LogError("找不到红点Id = " + id);
        }
    }
    /// <summary>
    /// 清除红点
    /// </summary>
    public void SetAllRedPointFalseFromSelfId(int id)
    {
        RedPoint ophair;
        RedPointsDictionary.TryGetValue(id, out ophair);
        if (ophair != null)
        {
            if(ophair.IsShow==false) return;
            ophair.IsShow = false;
            for (int i = 0; i < ophair.NodeIdList.Count; i++)
            {
                SetAllRedPointFalseFromSelfId(ophair.NodeIdList[i]);
            }
        }
    }

    public void InitRedPoint(int id, int nodeId, int lastNode)
    {
        RedPoint ophair;
        RedPointsDictionary.TryGetValue(id, out ophair);
        if (ophair != null)
        {
            if (nodeId > 0 && ophair.NodeIdList.Contains(nodeId) == false)
            {
                ophair.NodeIdList.Add(nodeId);
            }
        }
        else
        {
            ophair = new RedPoint();
            ophair.LastId = lastNode;
            ophair.SelfId = id;
            ophair.IsShow = false;
            ophair.NodeIdList = new List<int>();
            if (nodeId > 0)
            {
                ophair.NodeIdList.Add(nodeId);
            }
            RedPointsDictionary.Add(id, ophair);
        }
    }

    /// <summary>
    /// 清除所有红点显示
    /// </summary>
    public void Clear()
    {
        foreach (KeyValuePair<int, RedPoint> d in RedPointsDictionary)
        {
            d.Value.IsShow = false;
        }
    }
    private void SetRedPointShow(int selfId)
    {
        RedPoint ophair;
        RedPointsDictionary.TryGetValue(selfId, out ophair);

        if (ophair != null)
        {
            ophair.IsShow = true;
            if (ophair.LastId > 0)
                SetRedPointShow(ophair.LastId);
        }
        else
        {
            com.bribevex.Common.LogManager.LogError("找不到红点Id = " + selfId);
        }
    }

    private void SetRedPointFalse(int selfId)
    {
        RedPoint ophair;
        RedPointsDictionary.TryGetValue(selfId, out  ophair);

        if (ophair != null)
        {
            ophair.IsShow = GetRedPointStateById(ophair.SelfId);

            if (ophair.LastId > 0)
                SetRedPointFalse(ophair.LastId);
        }
    }

    private bool GetRedPointStateById(int id)
    {
        RedPoint ophair;
        RedPointsDictionary.TryGetValue(id, out  ophair);
        if (ophair != null)
        {
            if (ophair.NodeIdList.Count > 0)
            {
                for (int i = 0; i < ophair.NodeIdList.Count; i++)
                {
                    if (GetRedPointStateById(ophair.NodeIdList[i]))
                        return true;
                }
            }
            else
            {
                return ophair.IsShow;
            }
        }
        return false;
    }


    public bool GetShowOrHideRedPointByRedId(RedPointNameDefine.RedPointNameType selfId)
    {
        return GetShowOrHideRedPointByRedId((int)selfId);
    }
    public bool GetShowOrHideRedPointByRedId(int selfId)
    {
        RedPoint ophair;
        RedPointsDictionary.TryGetValue(selfId, out ophair);
        if (ophair == null)
        {
            com.bribevex.Common.LogManager.LogError("找不到红点Id = " + selfId);
            return false;
        }
        return ophair.IsShow;
    }

    public void CheckRedPointIsTrueId(int selfId)
    {
        RedPoint ophair;
        RedPointsDictionary.TryGetValue(selfId, out ophair);
        if (ophair == null)
        {
            com.bribevex.Common.LogManager.LogError("找不到红点Id = " + selfId);
            return;
        }

        if (ophair.IsShow == true)
        {
            com.bribevex.Common.LogManager.LogError("显示true的Id = " + selfId);
        }

        for (int i = 0; i < ophair.NodeIdList.Count; i++)
        {
            CheckRedPointIsTrueId(ophair.NodeIdList[i]);
        }
    }
}
}
