/*
 * Keeps a tree of red points keyed by int id. Each point has a parent id (LastId) and a list of
 * child ids. InitRedPoint builds the tree, and that must happen before any other call; otherwise
 * lookups log an error. Showing a point marks it and every ancestor as shown. Hiding a point
 * recomputes each ancestor from the state of its leaves. The query methods read the cached IsShow
 * flags.
 */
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
    /// <summary>
    /// The only store, keyed by each point's SelfId.
    /// </summary>
    private readonly Dictionary<int, RedPoint> RedPointsDictionary = new Dictionary<int, RedPoint>();

    private class RedPoint
    {
        /// <summary>
        /// Parent id. Upward walks continue only while this is above 0, so 0 or a negative value
        /// marks a root.
        /// </summary>
        public int LastId;//父节点
        public int SelfId;//自身序号
        public bool IsShow;//是否显示
        /// <summary>
        /// Child ids. When this list is empty the point is a leaf, and GetRedPointStateById uses
        /// its own IsShow flag.
        /// </summary>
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
    /// <summary>
    /// Returns early when the flag is unchanged, so repeated calls do not re-walk the tree.
    /// </summary>
    public void SetRedPoint(int id, bool show)
    {
        RedPoint redPoint;
        RedPointsDictionary.TryGetValue(id, out redPoint);
        if (redPoint != null)
        {
            if (redPoint.IsShow == show) return;

            redPoint.IsShow = show;
            if (show)
            {
                SetRedPointShow(redPoint.SelfId);
            }
            else
            {
                // The point's own flag is already false, so recomputation starts at the parent.
                // Example: point 1 has children 2 and 3, both shown. Hiding 2 recomputes 1 as
                // false || true = true. Hiding 3 afterwards makes 1 false.
                SetRedPointFalse(redPoint.LastId);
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
        RedPoint redPoint;
        RedPointsDictionary.TryGetValue(id, out redPoint);
        if (redPoint != null)
        {
            if(redPoint.IsShow==false) return;
            redPoint.IsShow = false;
            for (int i = 0; i < redPoint.NodeIdList.Count; i++)
            {
                SetAllRedPointFalseFromSelfId(redPoint.NodeIdList[i]);
            }
        }
    }

    /// <summary>
    /// Call once per (id, child) pair. The first call creates the point with lastNode as its
    /// parent; later calls only add the child and ignore lastNode. A nodeId of 0 or less adds no
    /// child. Each child needs its own InitRedPoint call, for example (1,2,0), (1,3,0), (2,0,1),
    /// (3,0,1).
    /// </summary>
    public void InitRedPoint(int id, int nodeId, int lastNode)
    {
        RedPoint redPoint;
        RedPointsDictionary.TryGetValue(id, out redPoint);
        if (redPoint != null)
        {
            if (nodeId > 0 && redPoint.NodeIdList.Contains(nodeId) == false)
            {
                redPoint.NodeIdList.Add(nodeId);
            }
        }
        else
        {
            redPoint = new RedPoint();
            redPoint.LastId = lastNode;
            redPoint.SelfId = id;
            redPoint.IsShow = false;
            redPoint.NodeIdList = new List<int>();
            if (nodeId > 0)
            {
                redPoint.NodeIdList.Add(nodeId);
            }
            RedPointsDictionary.Add(id, redPoint);
        }
    }

    /// <summary>
    /// 清除所有红点显示
    /// </summary>
    public void Clear()
    {
        // Resets only the flags; the tree structure stays in place.
        foreach (KeyValuePair<int, RedPoint> d in RedPointsDictionary)
        {
            d.Value.IsShow = false;
        }
    }
    /// <summary>
    /// Sets the point and then recurses upward through LastId. A parent id that is missing from the
    /// dictionary logs an error and ends the walk.
    /// </summary>
    private void SetRedPointShow(int selfId)
    {
        RedPoint redPoint;
        RedPointsDictionary.TryGetValue(selfId, out redPoint);

        if (redPoint != null)
        {
            redPoint.IsShow = true;
            if (redPoint.LastId > 0)
                SetRedPointShow(redPoint.LastId);
        }
        else
        {
            com.bribevex.Common.LogManager.LogError("找不到红点Id = " + selfId);
        }
    }

    /// <summary>
    /// Recomputes each point up the chain from its leaves. A missing id ends the walk silently.
    /// </summary>
    private void SetRedPointFalse(int selfId)
    {
        RedPoint redPoint;
        RedPointsDictionary.TryGetValue(selfId, out  redPoint);

        if (redPoint != null)
        {
            redPoint.IsShow = GetRedPointStateById(redPoint.SelfId);

            if (redPoint.LastId > 0)
                SetRedPointFalse(redPoint.LastId);
        }
    }

    /// <summary>
    /// An inner point is true if any child subtree is true, and its own IsShow is ignored. A leaf
    /// returns its own IsShow. An unknown id, or an inner point whose children are all false, gives
    /// false.
    /// </summary>
    private bool GetRedPointStateById(int id)
    {
        RedPoint redPoint;
        RedPointsDictionary.TryGetValue(id, out  redPoint);
        if (redPoint != null)
        {
            if (redPoint.NodeIdList.Count > 0)
            {
                for (int i = 0; i < redPoint.NodeIdList.Count; i++)
                {
                    if (GetRedPointStateById(redPoint.NodeIdList[i]))
                        return true;
                }
            }
            else
            {
                return redPoint.IsShow;
            }
        }
        return false;
    }


    public bool GetShowOrHideRedPointByRedId(RedPointNameDefine.RedPointNameType selfId)
    {
        return GetShowOrHideRedPointByRedId((int)selfId);
    }
    /// <summary>
    /// Returns the cached flag without recomputing from the leaves.
    /// </summary>
    public bool GetShowOrHideRedPointByRedId(int selfId)
    {
        RedPoint redPoint;
        RedPointsDictionary.TryGetValue(selfId, out redPoint);
        if (redPoint == null)
        {
            com.bribevex.Common.LogManager.LogError("找不到红点Id = " + selfId);
            return false;
        }
        return redPoint.IsShow;
    }

    /// <summary>
    /// Debug walk that logs every shown id in the subtree below selfId, including selfId itself.
    /// </summary>
    public void CheckRedPointIsTrueId(int selfId)
    {
        RedPoint redPoint;
        RedPointsDictionary.TryGetValue(selfId, out redPoint);
        if (redPoint == null)
        {
            com.bribevex.Common.LogManager.LogError("找不到红点Id = " + selfId);
            return;
        }

        if (redPoint.IsShow == true)
        {
            com.bribevex.Common.LogManager.LogError("显示true的Id = " + selfId);
        }

        for (int i = 0; i < redPoint.NodeIdList.Count; i++)
        {
            CheckRedPointIsTrueId(redPoint.NodeIdList[i]);
        }
    }
}
}
