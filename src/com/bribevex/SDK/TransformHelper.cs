/*
 * Extension helpers for Unity Transforms that reset or copy a local pose, find named attachment
 * points, and walk parents and children. They also encode a node's place below a root as a name
 * path or child-index path, reparent children and do rotation and alignment math. Most lookups go
 * through GetComponentByName, which tests the start node first, then either scans every descendant
 * or uses Transform.Find on a direct path. Attachment point names are made with
 * StringUtils.LinkText from a prefix and either an enum member name or a 1-based index.
 * GetInternalPath and GetInternalChildIndexPath each have a Find counterpart that resolves their
 * string from the same root.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using DG.Tweening;
using UnityEngine;

namespace com.bribevex.SDK
{
    public static class TransformHelper
    {
        /// <summary>
        /// Caps GetTopParentOfTransform at five upward steps, so a node seven levels deep yields
        /// its fifth ancestor, not the scene root.
        /// </summary>
        private const int MaxTransformHierarchy = 5;

        public static void Reset(this Transform transform)
        {
            if (null == transform)
            {
                return;
            }
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
            transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Only local values are copied, so the two match in world space only when their parents
        /// have the same pose. A null on either side does nothing.
        /// </summary>
        public static void CopyTo(this Transform transform, Transform newTransform)
        {
            if (null == transform || null == newTransform)
            {
                return;
            }
            newTransform.localPosition = transform.localPosition;
            newTransform.localRotation = transform.localRotation;
            newTransform.localEulerAngles = transform.localEulerAngles;
            newTransform.localScale = transform.localScale;
        }

        #region 获取部件挂接点坐标
        // 坦克死亡展示部件名
        public const string TankDeadShowPartName = "Base";
        // 坦克行走部件名 用于显示各个形态的模型
        public const string TankMoveShowPartName = "Track";
        // 部件挂接点名称前缀
        public const string BodyPointNamePrefix = "Point";
        // 部件受击挂接点名称前缀
        public const string HitPointNamePrefix = "PointHit_";
        // 部件挂接点 尾焰挂接点名称前缀
        public const string GasVentBodyPointNamePrefix = "FX_GasVent_";
        // 部件挂接点 子弹出生挂接点 预留
        public const string BulletBornBodyPointNamePrefix = "FX_BulletBorn_";
        // 部件尾焰挂接点 最小值
        public const int GasVentBodyPointStartIndex = 1;
        // 部件尾焰挂接点 最大分裂数
        public const int GasVentBodyPointMaxCount = 5;
        // 部件子弹出生挂接点 最小值
        public const int BulletBornBodyPointStartIndex = 1;
        // 部件子弹出生挂接点 最大分裂数
        public const int BulletBornBodyPointMaxCount = 6;
        
        /// <summary>
        /// 获取部件挂接点 当前部件的坦克不能使用 (Base -> Body)发现部件通用的挂接点名称为Point
        /// </summary>
        /// <param name="transform">要得到的子transform的父transform</param>
        /// <param name="bodyPoint">部件挂点类型</param>
        /// <returns></returns>
        public static Transform GetBodyPointTransform(this Transform transform, BodyPoint bodyPoint)
        {
            // A null transform or an undefined enum value returns the input transform itself, not
            // null, so callers fall back to the parent node.
            if (null == transform || !Enum.IsDefined(typeof(BodyPoint), bodyPoint))
            {
                return transform;
            }
            // Deep search with exact name match over this node and all descendants, inactive ones
            // included; null if nothing matches.
            return transform.GetComponentByName<Transform>(GetBodyPointName(bodyPoint), true);
        }
        
        /// <summary>
        /// 获取各种类型的部件挂接点名称
        /// </summary>
        private static string GetBodyPointName(BodyPoint bodyPoint)
        {
            // The child name comes from the enum member's name, so renaming a BodyPoint member
            // changes which node is found.
            return Enum.IsDefined(typeof(BodyPoint), bodyPoint) ? StringUtils.LinkText(BodyPointNamePrefix, bodyPoint.ToString()) : string.Empty;
        }
        
        /// <summary>
        /// 获取部件挂接点 尾焰挂接点
        /// </summary>
        /// <param name="transform"></param>
        /// <returns>部件挂接点</returns>
        public static List<Transform> GetGasVentBodyPointName(this Transform transform)
        {
            List<Transform> bodyPoints = new List<Transform>();
            // Tries indices 1 through 5 inclusive. Missing points are skipped, so the list may be
            // shorter than five or empty, and it stays in index order.
            for (int i = GasVentBodyPointStartIndex; i < GasVentBodyPointMaxCount + 1; ++i)
            {
                string bodyPointName = StringUtils.LinkText(BodyPointNamePrefix, GasVentBodyPointNamePrefix, i);
                Transform point = transform.GetComponentByName<Transform>(bodyPointName, true);
                if (null == point)
                {
                    continue;
                }
                bodyPoints.Add(point);
            }
            return bodyPoints;
        }

        /// <summary>
        /// 获取部件挂接点 子弹出生挂接点
        /// </summary>
        /// <param name="transform"></param>
        /// <returns>部件挂接点</returns>
        public static List<Transform> GetBulletBornBodyPointTransform(this Transform transform)
        {
            List<Transform> bodyPoints = new List<Transform>();
            // Same scheme as the gas vent lookup, but for indices 1 through 6.
            for (int i = BulletBornBodyPointStartIndex; i < BulletBornBodyPointMaxCount + 1; ++i)
            {
                string bodyPointName = StringUtils.LinkText(BodyPointNamePrefix, BulletBornBodyPointNamePrefix, i);
                Transform point = transform.GetComponentByName<Transform>(bodyPointName, true);
                if (null == point)
                {
                    continue;
                }
                bodyPoints.Add(point);
            }
            return bodyPoints;
        }

        /// <summary>
        /// 部件尾焰挂接点名称+序号
        /// </summary>
        public static string GetGasVentBodyPointName(int index)
        {
            // This name has no "Point" prefix, unlike the names the list lookups search for.
            return StringUtils.LinkText(GasVentBodyPointNamePrefix, index);
        }

        /// <summary>
        /// 部件子弹出生挂接点名称+序号
        /// </summary>
        public static string GetBulletBornBodyPointName(int index)
        {
            return StringUtils.LinkText(BulletBornBodyPointNamePrefix, index);
        }
        #endregion

        #region 获取受击挂接坐标系
        /// <summary>
        /// 获取受击挂点 当前部件的坦克不能使用 (Base -> Armor)发现部件通用的挂接点名称为Point
        /// </summary>
        /// <param name="transform">要得到的子transform的父transform</param>
        /// <param name="hitPoint">受击挂点类型</param>
        /// <returns></returns>
        public static Transform GetHitPointTransform(this Transform transform, HitPoint hitPoint)
        {
            // Same fallback as GetBodyPointTransform: invalid input returns the transform passed
            // in.
            if (null == transform || !Enum.IsDefined(typeof(HitPoint), hitPoint))
            {
                return transform;
            }
            return transform.GetComponentByName<Transform>(GetHitPointName(hitPoint), true);
        }
        
        /// <summary>
        /// 获取受击挂点name
        /// </summary>
        private static string GetHitPointName(HitPoint hitPoint)
        {
            return Enum.IsDefined(typeof(HitPoint), hitPoint) ? StringUtils.LinkText(HitPointNamePrefix, hitPoint.ToString()) : string.Empty;
        }
        #endregion

        /// <summary>
        /// 数据结构
        /// </summary>
        [Serializable]
        public struct TransformData
        {
            /// <summary>
            /// Holds local position, local Euler angles and local scale, so a pose saved under one
            /// parent restored under another lands differently in world space.
            /// </summary>
            public Vector3 Position;
            public Vector3 Rotation;
            public Vector3 Scale;

            public TransformData(Transform transform)
            {
                // A struct constructor must assign every field before calling an instance method,
                // hence the default assignment before Save.
                this = default(TransformData);
                Save(transform);
            }

            public TransformData Save(Transform transform)
            {
                // On null this instance keeps its old values; only the returned copy is empty.
                if (null == transform)
                {
                    return default(TransformData);
                }
                Position = transform.localPosition;
                Rotation = transform.localEulerAngles;
                Scale = transform.localScale;
                // Returns a copy of the struct, because it is a value type; later changes to
                // either do not affect the other.
                return this;
            }

            public Transform Load(Transform transform)
            {
                if (null == transform)
                {
                    return null;
                }
                transform.localPosition = Position;
                transform.localEulerAngles = Rotation;
                transform.localScale = Scale;
                // Returns the same transform so calls can be chained; null input returns null and
                // changes nothing.
                return transform;
            }
        }

        /// <summary>
        /// Matching is ordinal. With isSearchPart the node name only has to start with name,
        /// otherwise it must equal it. The start node itself is tested before any child.
        /// </summary>
        public static T GetComponentByName<T> (this Transform transform, string name, bool isSearch = false, bool isSearchPart = false) where T : Component
        {
            if (null == transform)
            {
                return default(T);
            }
            // 本身是名称一致
            if (isSearchPart ? transform.name.IndexOf(name, StringComparison.Ordinal) == 0 : string.CompareOrdinal(transform.name, name) == 0)
            {
                // If the node's name matches, its own component is returned even when it has none,
                // without searching children.
                return transform.GetComponent<T>();
            }

            if (isSearch)
            {
                // 从所有子节点中寻找组件
                T[] components = transform.GetComponentsInChildren<T>(true);
                if (null == components)
                {
                    LogManager.LogError("Can not get ", TypeUtils.GetTypeNameWithoutNamespace(typeof(T)), " from ", transform.name);
                    return default(T);
                }
                foreach (T component in components)
                {
                    if (null == component)
                    {
                        continue;
                    }
                    if (isSearchPart ? component.name.IndexOf(name, StringComparison.Ordinal) == 0 : string.CompareOrdinal(component.name, name) == 0)
                    {
                        return component;
                    }
                }
            }
            else
            {
                // 直接取子节点
                Transform trans = transform.Find(name);
                if (null == trans)
                {
                    LogManager.LogError("Can not get ", name, " from ", transform.name);
                    return default(T);
                }
                return trans.GetComponent<T>();
            }
            // Only reached when the deep scan finds no match; unlike the other failures, nothing
            // is logged.
            return default(T);
        }

        /// <summary>
        /// Returns null for a null transform, otherwise a list that may be empty. The same name
        /// filters as GetComponentByName apply, but every match is collected instead of the first.
        /// </summary>
        public static List<T> GetComponentsByNames<T> (this Transform transform, string[] names, bool isIncludeInactive, bool isSearch = false, bool isSearchPart = false) where T : Component
        {
            if (null == transform)
            {
                return null;
            }
            List<T> components = new List<T>();
            // The start node is added at most once even if several names match it, and this check
            // ignores isIncludeInactive.
            foreach (string t in names)
            {
                // 本身是名称一致
                if (isSearchPart ? transform.name.IndexOf(t, StringComparison.Ordinal) == 0 : string.CompareOrdinal(transform.name, t) == 0)
                {
                    components.Add(transform.GetComponent<T>());
                    break;
                }
            }

            if (isSearch)
            {
                // 从所有子节点中寻找组件
                T[] componentsInChildren = transform.GetComponentsInChildren<T>(isIncludeInactive);
                if (null == componentsInChildren)
                {
                    LogManager.LogError("Can not get ", TypeUtils.GetTypeNameWithoutNamespace(typeof(T)), " from ", transform.name);
                    return null;
                }
                foreach (T component in componentsInChildren)
                {
                    if (null == component)
                    {
                        continue;
                    }

                    // Each descendant is added at most once, at the first name it matches, so the
                    // result follows hierarchy order, not names order.
                    foreach (string t in names)
                    {
                        if (isSearchPart ? component.name.IndexOf(t, StringComparison.Ordinal) == 0 : string.CompareOrdinal(component.name, t) == 0)
                        {
                            components.Add(component);
                            break;
                        }
                    }
                }
            }
            else
            {
                // 直接取子节点
                foreach (string t in names)
                {
                    Transform trans = transform.Find(t);
                    if (null == trans || (!isIncludeInactive && !trans.gameObject.activeInHierarchy))   // 对象为空或者 状态不符合要求
                    {
                        continue;
                    }
                    // Adds whatever GetComponent returns for the found node.
                    components.Add(trans.GetComponent<T>());
                }
            }
            return components;
        }

        /// <summary>
        /// Loads the prefab and passes the T found on the prefab's root object to copyAction. A
        /// non-GameObject result or a missing component is logged and copyAction is not called. The
        /// loader handle is returned right away.
        /// </summary>
        public static RInstancePrefabLoader LoadComponentFromPrefab<T>(string prefabResourcePath, Action<T> copyAction) where T : Behaviour
        {
            return RInstancePrefabLoader.Load(prefabResourcePath, true, null, (ok, obj) =>
            {
                if (null == obj || !(obj is GameObject))
                {
                    LogManager.LogError("无效的预设", prefabResourcePath);
                    return;
                }
                T component = (obj as GameObject).GetComponent<T>();
                if (null == component)
                {
                    LogManager.LogError(prefabResourcePath, "找不到", TypeUtils.GetTypeNameWithoutNamespace<T>());
                    return;
                }
                copyAction(component);
            }, false);
        }

        /// <summary>
        /// Starts at the parent, so the node itself is never checked. With includeInactive false,
        /// inactive ancestors are passed over but the climb continues above them.
        /// </summary>
        public static T GetComponentInParent<T>(this Transform transform, bool includeInactive) where T : Behaviour
        {
            if (null == transform)
            {
                return null;
            }
            Transform parent = transform.parent;
            while (null != parent)
            {
                if (includeInactive || parent.gameObject.activeInHierarchy)
                {
                    if (null != parent.GetComponent<T>())
                    {
                        return parent.GetComponent<T>();
                    }
                }
                parent = parent.parent;
            }
            return null;
        }

        /// <summary>
        /// 获取子节点到父节点的整个层级结构 第一个是父节点
        /// </summary>
        /// <returns></returns>
        public static List<Transform> GetHierarchyStructureFromChild(this Transform child, Transform root)
        {
            if (null == child)
            {
                return null;
            }
            List<Transform> trans = new List<Transform>();
            Transform parent = child;
            while (null != parent)
            {
                trans.Add(parent);
                parent = parent.parent;
                // The root is compared after stepping up, so the root itself is added as the last
                // element before the reverse.
                if (root == parent)
                {
                    trans.Add(parent);
                    break;
                }
            }
            trans.Reverse();
            return trans;
        }

        /// <summary>
        /// 获取节点的顶端父节点 自己返回自己 最高5级
        /// </summary>
        /// <param name="transform"></param>
        /// <returns></returns>
        public static Transform GetTopParentOfTransform(this Transform transform)
        {
            if (null == transform)
            {
                return null;
            }
            int maxParents = MaxTransformHierarchy;
            Transform trans = transform;
            // Post-decrement lets the loop climb exactly MaxTransformHierarchy times before
            // stopping.
            while (null != trans.parent && maxParents-- > 0)
            {
                trans = trans.parent;
            }
            return trans;
        }

        /// <summary>
        /// 寻路字符串
        /// </summary>
        /// <param name="transform"></param>
        /// <param name="root">为空则从根部开始寻找</param>
        /// <returns></returns>
        public static string GetInternalPath(this Transform transform, Transform root = null)
        {
            if (null == transform || transform == root)
            {
                return string.Empty;
            }
            string internalPath = transform.name;
            Transform trans = transform.transform.parent;
            // Each step prepends the parent name, building the path from the node outward.
            while (trans != null && trans != root)
            {
                internalPath = StringUtils.LinkText(trans.name, "/", internalPath);
                trans = trans.transform.parent;
            }
            return internalPath;
        }

        /// <summary>
        /// 通过内部路径查找transform 为空返回自身
        /// </summary>
        /// <param name="transform"></param>
        /// <param name="internalPath"></param>
        /// <returns></returns>
        public static Transform FindByInternalPath(this Transform transform, string internalPath)
        {
            // An empty path or null transform returns the input. Otherwise Transform.Find resolves
            // the '/' path relative to this node, matching paths built by GetInternalPath with
            // this node as root.
            if (string.IsNullOrEmpty(internalPath) || null == transform)
            {
                return transform;
            }
            return transform.Find(internalPath);
        }
        
        /// <summary>
        /// 获取Transform到指定节点的索引字符串路径
        /// 路径中每个节点以'_'拼接 每个节点是父节点的第几个孩子
        /// </summary>
        public static string GetInternalChildIndexPath(this Transform transform, Transform root = null)
        {
            if (null == transform || transform == root)
            {
                return string.Empty;
            }
            var parent = transform;
            // Each number is the node's position among its parent's children. If the node is
            // root's child 0 and it holds the target as child 2, the result is "0_2".
            string internalChildIndexPath = GetChildIndexOfParent(parent).ToString();
            parent = parent.transform.parent;
            // Stops before the root, so the root's own index is never included and the path is
            // read from the root downward.
            while (parent != null && parent != root)
            {
                internalChildIndexPath = StringUtils.LinkText(GetChildIndexOfParent(parent).ToString(), "_", internalChildIndexPath);
                parent = parent.transform.parent;
            }
            return internalChildIndexPath;
        }
        
        /// <summary>
        /// 通过内部孩子索引路径查找transform 为空返回自身
        /// </summary>
        public static Transform FindByInternalChildIndexPath(this Transform transform, string internalChildIndexPath)
        {
            if (null == transform || string.IsNullOrEmpty(internalChildIndexPath))
            {
                return transform;
            }
            // The '_'-separated indices from GetInternalChildIndexPath are applied in order, so
            // "0_2" yields GetChild(0).GetChild(2).
            int[] indexs = StringUtils.ToIntArray(internalChildIndexPath, "_");
            if (indexs.Length == 0)
            {
                return transform;
            }
            var trans = transform;
            foreach (var index in indexs)
            {
                trans = trans.GetChild(index);
                if (null == trans)
                {
                    return null;
                }
            }
            return trans;
        }
        
        /// <summary>
        /// 获取一个transform 的第几个孩子索引 如果没有父节点或者没有找到 返回-1
        /// </summary>
        public static int GetChildIndexOfParent(this Transform transform)
        {
            if (null == transform || null == transform.parent)
            {
                return -1;
            }
            // Linear scan of the parent's children by reference; -1 if there is no parent or the
            // node is not found.
            for (int i = 0; i < transform.parent.childCount; i++)
            {
                if (transform == transform.parent.GetChild(i))
                {
                    return i;
                }
            }
            return -1;
        }
        
        /// <summary>
        /// 将一个节点下的所有孩子节点移动到另一个节点下 parent为null的话则会移动到自己的父亲节点下
        /// </summary>
        public static void MoveAllChildrenToParent(this Transform transform, Transform parent = null)
        {
            if (null == transform)
            {
                return;
            }
            // With no target given, children move up to this node's own parent, or to the scene
            // root if this node has none.
            var realParent = parent ?? transform.parent;
            int childCount = transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                // Always takes child 0, because each reparent removes it and shifts the rest down.
                // The count is read before the loop since childCount shrinks as it runs.
                transform.GetChild(0).parent = realParent;
            }
        }

        public static void SetParentSilent(this Transform objet, Transform parent)
        {
            // Does nothing when the parent is already set, avoiding a redundant SetParent call.
            if (null == objet || objet.parent == parent)
            {
                return;
            }
            objet.SetParent(parent);
        }

        public static void SetParentSilent(this Transform objet, Transform parent, bool flag)
        {
            if (null == objet || objet.parent == parent)
            {
                return;
            }
            // The flag is passed through as SetParent's worldPositionStays argument.
            objet.SetParent(parent, flag);
        }

        /// <summary>
        /// 获取component root节点包括自身
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="transform"></param>
        /// <param name="includeInactive"></param>
        /// <returns></returns>
        public static T GetComponentInSelfAndParent<T>(this Transform transform, bool includeInactive) where T : Behaviour
        {
            if (null == transform)
            {
                return null;
            }
            // Same climb as GetComponentInParent but starting at the node itself, so its own
            // component wins first.
            Transform parent = transform;
            while (null != parent)
            {
                if (includeInactive || parent.gameObject.activeInHierarchy)
                {
                    if (null != parent.GetComponent<T>())
                    {
                        return parent.GetComponent<T>();
                    }
                }
                parent = parent.parent;
            }
            return null;
        }

        /// <summary>
        /// 注意child和alignTarget在运行时必须都受Animator控制.
        /// 这个函数有BUG，平移的轴依赖交会的父节点对象, 正确效果是：可以平移绕过父节点对象, 即使父节点对象是多层非第一级父节点
        /// </summary>
        public static void AlignChildByMoveParent(this Transform child, Transform ailgnTarget)
        {
            if (null == child || null == child.parent || null == ailgnTarget)
            {
                return;
            }

            // Turns the parent so the child's world rotation becomes identity before the target
            // rotation is applied.
            child.parent.rotation = Quaternion.Inverse(child.rotation);
            child.parent.Rotate(ailgnTarget.eulerAngles, Space.World);
            // Runs after both rotations because rotating the parent moves the child. Shifting the
            // parent by this offset moves the child by the same amount, putting its position on
            // the target.
            child.parent.position += ailgnTarget.position - child.position;
        }

        /// <summary>
        /// 按照物体和某物体相对世界坐标系偏量(世界伴随坐标)对齐
        /// </summary>
        /// <param name="someTransform"></param>
        /// <param name="parent"></param>
        /// <param name="positionOffset"></param>
        /// <param name="eulerAngleOffset"></param>
        public static void AlignToOffsetOfTransform(this Transform someTransform, Transform parent, Vector3 positionOffset, Vector3 eulerAngleOffset)
        {
            // The offset is used as a world position and is not rotated by parent. Only the
            // orientation is combined with parent's rotation, then parent's position is added.
            someTransform.position = positionOffset;
            someTransform.eulerAngles = eulerAngleOffset;
            someTransform.Rotate(parent.eulerAngles, Space.World);
            someTransform.position += parent.position;
        }
        
        /// <summary>
        /// 交换两个对象的位置信息
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        public static void Swap(this Transform from, Transform to)
        {
            if (null == to)
            {
                return;
            }
            // Position and rotation are swapped in world space, but scale is swapped as local
            // values.
            var targetPos = from.position;
            var targetRotation = from.rotation;
            var targetLocalScale = from.localScale;
            from.position = to.position;
            from.rotation = to.rotation;
            from.localScale = to.localScale;
            to.position = targetPos;
            to.rotation = targetRotation;
            to.localScale = targetLocalScale;
        }

        /// <summary>
        /// Shifts each axis of the target by one ±360 step so it lies within 180 degrees of the
        /// source, which keeps a tween on the short way round. For from y=350 and to y=10,
        /// 10-350=-340 gives 370, a 20-degree turn. Only one shift is made per axis, so inputs more
        /// than 540 apart stay more than 180 apart.
        /// </summary>
        public static Vector3 LimitToSmallRotation(Vector3 fromEulerAngle, Vector3 toEulerAngle)
        {
            var result = toEulerAngle;
            if (result.x - fromEulerAngle.x > 180)
            {
                result.x -= 360;
            }
            if (result.x - fromEulerAngle.x < -180)
            {
                result.x += 360;
            }
            if (result.y - fromEulerAngle.y > 180)
            {
                result.y -= 360;
            }
            if (result.y - fromEulerAngle.y < -180)
            {
                result.y += 360;
            }
            if (result.z - fromEulerAngle.z > 180)
            {
                result.z -= 360;
            }
            if (result.z - fromEulerAngle.z < -180)
            {
                result.z += 360;
            }
            return result;
        }
        
        /// <summary>
        /// 得到看想目标的角度
        /// </summary>
        /// <param name="self"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        public static Vector3 GetLookAtEuler(this Transform self, Vector3 target)
        {
            // World-space Euler angles for facing the target from this node's position.
            return Quaternion.LookRotation(target - self.position).eulerAngles;
        }
        
        /// <summary>
        /// 定义物体self的y轴正方向指向物体target的夹角角度    0 ~ 180 之间
        /// </summary>
        public static float LookAtTargetAngleY(this Transform self, Transform target)
        {
            if (target == null || self == null)
            {
                return 0.0f;
            }
            var r = Quaternion.LookRotation((target.position - self.position).normalized);
            // Compares only yaw, the Y component of the look rotation and of the node's rotation;
            // height differences are ignored.
            var p = Math.Abs(r.eulerAngles.y - self.eulerAngles.y);
            // Folds the difference into 0..180: a look yaw of 350 against a node yaw of 10 gives
            // 340, reported as 20.
            if (p > 180.0f)
            {
                p = 360.0f - p;
            }
            return p;
        }
        
        /// <summary>
        /// 拖拽按钮 旋转某个物体的z轴
        /// </summary>
        /// <param name="dropClick"></param>
        /// <param name="targeTransform"></param>
        public static void RotateTargetZAxis(EventTriggerListener dropClick, Transform targeTransform)
        {
            if (null == targeTransform)
            {
                return;
            }
            // Captured by the three delegates below, so press, drag and release share the base
            // angle and start point.
            Vector3 currentPos = targeTransform.localEulerAngles;
            Vector3 startPos = Vector3.zero;
            Vector3 endPos;
            // Assigns, not adds, so any handlers already on this listener are replaced.
            dropClick.OnDownDelegate = delegate
            {
                startPos = UnitySingletonPersistent<InputDevice>.Instance.GetPosition();
            };
            dropClick.OnUpDelegate = delegate
            {
                // Release stores the reached angle as the base for the next drag, so drags add up
                // instead of snapping back.
                currentPos = targeTransform.localEulerAngles;
            };
            dropClick.OnDragDelegate = delegate
            {
                endPos = UnitySingletonPersistent<InputDevice>.Instance.GetPosition();
                // Degrees turned are the horizontal pointer movement times the configured speed
                // divided by 100, positive when dragging toward smaller x. The rotation is applied
                // to the local Euler y component.
                var rotation = MathUtils.SafeDivideFloat(ManagerMediator.ConfigManager.ClientGameConfig.TankArrayTankRotationSpeed, 100f) * (startPos.x - endPos.x);
                targeTransform.localEulerAngles = currentPos + new Vector3(0, rotation, 0);
            };
        }

        /// <summary>
        /// 将相对centerhome的放缩继承父节点保持1
        /// </summary>
        /// <param name="transform"></param>
        public static void SetSelfScale(this Transform transform)
        {
            // Resets to unit scale right away, then corrects it later against the grandparent's
            // scale once the delayed action runs.
            transform.localScale = Vector3.one;
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                // Reads the grandparent's RectTransform, not the parent's, and assumes both exist.
                RectTransform parent = transform.parent.parent.GetComponent<RectTransform>();
                LogManager.LogError(parent.name, "  ", parent.parent, "  " , parent.localPosition);
                Vector3 localScale = parent.localScale - Vector3.one;
                // A grandparent scale within 0.01 of one on every axis needs no correction.
                if (Math.Abs(localScale.x) < 0.01f && Math.Abs(localScale.y) < 0.01f && Math.Abs(localScale.z) < 0.01f)
                {
                    return;
                }
                // Divides per axis by the grandparent's scale to cancel it: a grandparent scale of
                // 2 leaves this node at 0.5.
                transform.localScale = Vector3.Scale(transform.localScale, new Vector3(MathUtils.SafeDivideFloat(1f, parent.localScale.x), MathUtils.SafeDivideFloat(1f, parent.localScale.y), MathUtils.SafeDivideFloat(1f, parent.localScale.z)));
            }, 0.2f, null);
        }
        
        /// <summary>
        /// 递归处理所有子组件
        /// </summary>
        public static void Recursive<T>(this Transform transform, Action<T> action)
        {
            foreach (Transform child in transform)
            {
                var target = child.GetComponent<T>();
                if (target != null)
                {
                    action.Invoke(target);
                }
                Recursive(child, action);
            }
        }
    }
}
