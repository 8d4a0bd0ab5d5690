/*
 * Stores a position and a rotation as a serializable struct for config data. Set reads a
 * GameObject's world position and Euler angles and rounds them through VectorHelper. Format writes
 * the stored values back as local position and rotation, and Equals compares them against the
 * local values.
 */
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 例如点坐标等的data结构，不是继承待monobehaviour的挂在到instance上
    /// 是在config中用于保存坐标的轻量结构
    /// </summary>
    [System.Serializable]
    public struct PointData
    {
        public Vector3 Position;
        public Vector3 Rotation;

        /// <summary>
        /// As a struct, Set changes the receiver and returns a copy of it. A null object returns a
        /// zeroed PointData and leaves the receiver unchanged.
        /// </summary>
        public PointData Set(GameObject go)
        {
            if (null == go)
            {
                return new PointData();
            }

            Position = VectorHelper.ToLimitedPrecisionDecimal(go.transform.position);
            Rotation = VectorHelper.ToLimitedPrecisionDecimal(go.transform.eulerAngles);

            return this;
        }

        public void Format(GameObject go)
        {
            if (null == go)
            {
                return;
            }

            go.transform.localPosition = Position;
            go.transform.localEulerAngles = Rotation;
        }

        /// <summary>
        /// A null object is never equal. Otherwise each vector is compared with
        /// VectorHelper.IsEqual.
        /// </summary>
        public bool Equals(GameObject go)
        {
            if (null == go)
            {
                return false;
            }

            return VectorHelper.IsEqual(go.transform.localPosition, Position)
                && VectorHelper.IsEqual(go.transform.localEulerAngles, Rotation);
        }

        /// <summary>
        /// Rounds both vectors in place and returns a copy of the rounded value.
        /// </summary>
        public PointData ToLimitedPrecisionDecimal()
        {
            Position = VectorHelper.ToLimitedPrecisionDecimal(Position);
            Rotation = VectorHelper.ToLimitedPrecisionDecimal(Rotation);
            return this;
        }
    }

}
