/*
 * Creates effect segments, starts them playing and keeps every one it creates in a single list
 * that a per-frame Tick advances and then prunes. Each public PlayWorldEffect and PlayEffect
 * overload builds a template EffectSegment from a path, a table entry or a given EffectDatabase,
 * chooses the parent transform, and passes it to Play. Play never plays the template itself: it
 * gets a fresh listed segment from GetNewSegment, gives it a DeepCopy of the template's database
 * and the source, layer and parent settings, and starts it.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 体块管理类
    /// </summary>
    public class EffectSegmentManager
    {
        /// <summary>
        /// Holds every segment created by GetNewSegment, including ones Play rejected as invalid;
        /// Tick drops entries whose IsPlaying is false.
        /// </summary>
        private readonly List<EffectSegment> _segments = new List<EffectSegment>();

        /// <summary>
        /// 播放一个特效
        /// </summary>
        public EffectSegment Play(EffectSegment effectSegment)
        {
            // The segment is added to _segments before the database is checked, so the
            // invalid-effect path below returns a segment that is already listed.
            var segment = GetNewSegment();
            // The `as` cast yields null when DeepCopy returns something other than an
            // EffectDatabase, which sends it down the error branch.
            segment.EffectDatabaseValue = effectSegment.EffectDatabaseValue.DeepCopy() as EffectDatabase;
            if (segment.EffectDatabaseValue == null || string.IsNullOrEmpty(segment.EffectDatabaseValue.EffectResourcePath))
            {
                LogManager.LogError(new[] {"无效特效"});
                return segment;
            }

            // These settings are copied only after validation, so a rejected segment keeps its
            // defaults.
            segment.SourceActorGuid = effectSegment.SourceActorGuid;
            segment.IsSetLayerByParent = effectSegment.IsSetLayerByParent;
            segment.Layer = effectSegment.Layer;
            segment.ParentTransform = effectSegment.ParentTransform;
            segment.Play(effectSegment.ParentTransform);

            return segment;
        }

        /// <summary>
        /// 时间更新
        /// </summary>
        public void Tick(float deltaTimeInSecond)
        {
            // n is read once, so segments added to the list while this loop runs are not ticked
            // until the next call, though RemoveAll below still sees them.
            for (int i = 0, n = _segments.Count; i < n; i++)
            {
                _segments[i].Tick(deltaTimeInSecond);
            }
            // Pruning runs after every segment has ticked, so one that stops during its own Tick
            // is removed in the same call.
            _segments.RemoveAll(segment => !segment.IsPlaying);
        }

        #region 产生特效的多种方式

        /// <summary>
        /// 根据路径产生一个世界坐标下的特效
        /// </summary>
        /// <param name="path">特效路径</param>
        /// <param name="postion">x,z方向位置信息</param>
        /// <param name="rotationEulerAngle">朝向</param>
        /// <param name="bornScale">特效缩放</param>
        /// <param name="sourceActorGuid">特效来源于 sourceActorGuid ，用于仇恨判定等</param>
        public void PlayWorldEffect(string path, Vector3 postion, Vector3 rotationEulerAngle, Vector3 bornScale,
            ulong sourceActorGuid = ulong.MaxValue)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            // The nested initializer without `new` fills the EffectDatabaseValue the new
            // EffectSegment already holds. Play then copies it, and the result is discarded.
            Play(new EffectSegment
            {
                EffectDatabaseValue =
                {
                    EffectResourcePath = path,
                    EffectType = EffectType.BornInWorld,
                    PositionOffset = postion,
                    RotationEulerAngle = rotationEulerAngle,
                    EffectScale = bornScale
                },
                ParentTransform = ManagerMediator.EffectManager.RootTransform,
                SourceActorGuid = sourceActorGuid
            });
        }

        /// <summary>
        /// Unlike the path overload, scale is not taken from the caller and is forced to
        /// Vector3.one below.
        /// </summary>
        public EffectSegment PlayWorldEffect(EffectId effectID, Vector3 postion, Vector3 rotationEulerAngle,
            ulong sourceActorGuid = ulong.MaxValue)
        {
            // The table entry is copied first so the overrides below leave the shared table data
            // unchanged; Play copies it once more.
            var effectDatabase = ManagerMediator.DataManager.GetTableData<TableTemplateEffect>((int)effectID).EffectDatabaseValue.DeepCopy() as EffectDatabase;
            if (effectDatabase == null)
            {
                return null;
            }

            effectDatabase.EffectType = EffectType.BornInWorld;
            effectDatabase.PositionOffset = postion;
            effectDatabase.RotationEulerAngle = rotationEulerAngle;
            effectDatabase.EffectScale = Vector3.one;

            return Play(new EffectSegment
            {
                EffectDatabaseValue = effectDatabase,
                ParentTransform = effectDatabase.IsUIEffect ? Singleton<Context.UI.UIModel>.Instance.GetCanvas(SortingLayerType.Default).transform : ManagerMediator.EffectManager.RootTransform,
                IsSetLayerByParent = true,
                SourceActorGuid = sourceActorGuid
            });
        }

        /// <summary>
        /// 根据路径生产一个相对于父物体的特效
        /// </summary>
        /// <param name="path">特效资源路径</param>
        /// <param name="parent">特效父物体</param>
        /// <param name="effectType">跟随类型</param>
        /// <param name="rotationEulerAngle">父坐标空间朝向欧拉角</param>
        /// <param name="bornScale">特效缩放(0,0,0)则使用默认特效的比例（1,1,1）</param>
        /// <param name="sourceActorGuid">特效来源于 sourceActorGuid ，用于仇恨判定等</param>
        public EffectSegment PlayEffect(string path, Transform parent, EffectType effectType,
            Vector3 rotationEulerAngle, Vector3 bornScale, ulong sourceActorGuid = ulong.MaxValue)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            return Play(new EffectSegment
            {
                EffectDatabaseValue =
                {
                    EffectResourcePath = path,
                    EffectType = effectType,
                    RotationEulerAngle = rotationEulerAngle,
                    EffectScale = bornScale
                },
                ParentTransform = parent,
                SourceActorGuid = sourceActorGuid,
                IsSetLayerByParent = true
            });
        }

        /// <summary>
        /// Returns null without playing anything when parent is null; the table's database is
        /// copied here and again inside Play.
        /// </summary>
        public EffectSegment PlayEffect(EffectId effectID, Transform parent, ulong sourceActorGuid = ulong.MaxValue)
        {
            if (parent == null)
            {
                return null;
            }

            return Play(new EffectSegment
            {
                EffectDatabaseValue = ManagerMediator.DataManager.GetTableData<TableTemplateEffect>((int)effectID).EffectDatabaseValue.DeepCopy() as EffectDatabase,
                ParentTransform = parent,
                SourceActorGuid = sourceActorGuid,
                IsSetLayerByParent = true
            });
        }

        /// <summary>
        /// Play works on a DeepCopy of effectDatabase, so the caller's instance is not the one the
        /// segment holds.
        /// </summary>
        public EffectSegment PlayEffect(EffectDatabase effectDatabase, Transform parent, ulong sourceActorGuid = ulong.MaxValue)
        {
            if (parent == null)
            {
                return null;
            }

            return Play(new EffectSegment
            {
                EffectDatabaseValue = effectDatabase,
                ParentTransform = parent,
                SourceActorGuid = sourceActorGuid,
                IsSetLayerByParent = true
            });
        }

        #endregion

        /// <summary>
        /// Every segment is registered here at creation, which is what lets Tick advance and prune
        /// it.
        /// </summary>
        private EffectSegment GetNewSegment()
        {
            var segment = new EffectSegment();
            _segments.Add(segment);
            return segment;
        }
    }
}
