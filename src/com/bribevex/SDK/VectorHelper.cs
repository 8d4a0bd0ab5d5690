/*
 * Vector extension math: masking axes with a 0/1 mask, dropping an axis to get 2D, intersecting
 * and evaluating 2D lines, rounding to two decimals, and per-component approximate equality
 * through MathUtils.IsEqual.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    public static class VectorHelper
    {
        /// <summary>
        /// A mask of 1 zeroes an axis and 0 keeps it: v=(3,4,5) with frozen=(0,1,0) gives (3,0,5).
        /// </summary>
        public static Vector3 Frozen(this Vector3 v, Vector3 frozen)
        {
            // 保留原始的轴坐标
            return new Vector3(v.x - v.x * frozen.x, v.y - v.y * frozen.y, v.z - v.z * frozen.z);
        }

        /// <summary>
        /// The opposite mask: only axes marked 1 survive, so the same inputs give (0,4,0).
        /// </summary>
        public static Vector3 UnFrozen(this Vector3 v, Vector3 frozen)
        {
            // 保留所有轴坐标
            return new Vector3(v.x*frozen.x, v.y*frozen.y, v.z*frozen.z);
        }

        /// <summary>
        /// Frozen axes take the original's value and the rest keep v's: v=(3,4,5),
        /// original=(9,9,9), frozen=(0,1,0) gives (3,9,5).
        /// </summary>
        public static Vector3 Frozen(this Vector3 v, Vector3 frozen, Vector3 original)
        {
            // 保留原始的轴坐标
            return UnFrozen(original, frozen) + Frozen(v, frozen);
        }

        /// <summary>
        /// 水平二维（舍弃z轴）
        /// </summary>
        public static Vector2 LostAxisZ(this Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        /// <summary>
        /// 垂直二维平面（舍弃x轴）
        /// </summary>
        public static Vector2 LostAxisX(this Vector3 v)
        {
            // z becomes the result's x, so the 2D point is (z, y).
            return new Vector2(v.z, v.y);
        }

        /// <summary>
        /// 2D,求两点方向线向上边界垂直页与下边界交点（线过p1，p2），求交点叉乘法算出
        /// </summary>
        public static Vector2 CalcuCrossPoint2D(this Vector2 p1, Vector2 p2, Vector2 up, Vector2 down)
        {
            // 两条直线方程
            float a1 = p1.y - p2.y;
            // Each line is written as a·x + b·y + c = 0 through its two points.
            float b1 = p2.x - p1.x;
            float c1 = p1.x * p2.y - p2.x * p1.y;
            float a2 = up.y - down.y;
            float b2 = down.x - up.x;
            float c2 = up.x * down.y - down.x * up.y;
            
            // Solved by Cramer's rule. Parallel lines make the denominator zero, so the float
            // division gives infinity or NaN.
            float pX = (c1*b2 - c2*b1) / (a2*b1 - a1*b2);
            float pY = (a2 * c1 - a1 * c2) / (a1 * b2 - a2 * b1);
            // 修正 假设是垂直于底部的线段 直线方程是pX = p.x
            if (pY > up.y)
            {
                // If the crossing lies above up.y, y is clamped to it and x is recomputed on the
                // p1–p2 line. For p1=(0,0), p2=(1,1), up=(5,3), down=(5,0) the raw crossing (5,5)
                // becomes (3,3).
                pY = up.y;
                // p1, p2 交点
                var k = (p2.y - p1.y) / (p2.x - p1.x);   // y = k*x + a
                var a = p1.y - p1.x * k;
                //求 x=(y-a)/k
                pX = p1.x == p2.x ? p1.x : (pY - a) / k;
            }
            return new Vector2(pX, pY);
        }

        /// <summary>
        /// 2D，定点出斜率为角度线和垂直某点的直线交点
        /// </summary>
        public static Vector2 CalcuTargetPointOnLine(this Vector2 point, float angle, float targetPointX)
        {
            //切线的斜率
            float tangent2 = Mathf.Tan(angle * Mathf.Deg2Rad);
            //截距 y = x*tan(x)+b;
            float B = point.y - tangent2 * point.x;
            // Line through point with slope tan(angle): point (1,1), angle 45, targetPointX 3
            // gives y=3.
            float y = tangent2 * targetPointX + B;
            return new Vector2(targetPointX, y);
        }

        /// <summary>
        /// 精度为小数点后2位
        /// </summary>
        public static Vector3 ToLimitedPrecisionDecimal(this Vector3 v)
        {
            // Rounds through text, 1.236 becoming "1.24" and then 1.24; formatting and parsing
            // both use the current culture.
            return new Vector3(float.Parse(v.x.ToString("#0.00")), float.Parse(v.y.ToString("#0.00")), float.Parse(v.z.ToString("#0.00")));
        }
        
        /// <summary>
        /// 精度为小数点后2位
        /// </summary>
        public static Vector2 ToLimitedPrecisionDecimal(this Vector2 v)
        {
            return new Vector2(float.Parse(v.x.ToString("#0.00")), float.Parse(v.y.ToString("#0.00")));
        }

        /// <summary>
        /// 判断向量自身与参数向量相等 保留2位小数
        /// </summary>
        /// <param name="sV2"></param>
        /// <param name="dV2"></param>
        /// <returns></returns>
        public static bool IsEqual(this Vector2 sV2, Vector2 dV2)
        {
            return MathUtils.IsEqual(sV2.x, dV2.x)
                   && MathUtils.IsEqual(sV2.y, dV2.y);
        }

        /// <summary>
        /// 判断向量自身与参数向量相等 保留2位小数
        /// </summary>
        /// <param name="sV3"></param>
        /// <param name="dV3"></param>
        /// <returns></returns>
        public static bool IsEqual(this Vector3 sV3, Vector3 dV3)
        {
            return MathUtils.IsEqual(sV3.x, dV3.x)
                   && MathUtils.IsEqual(sV3.y, dV3.y)
                   && MathUtils.IsEqual(sV3.z, dV3.z);
        }

        /// <summary>
        /// 判断向量自身与参数向量相等 保留2位小数
        /// </summary>
        /// <param name="sV4"></param>
        /// <param name="dV4"></param>
        /// <returns></returns>
        public static bool IsEqual(this Vector4 sV4, Vector4 dV4)
        {
            return MathUtils.IsEqual(sV4.x, dV4.x)
                   && MathUtils.IsEqual(sV4.y, dV4.y)
                   && MathUtils.IsEqual(sV4.z, dV4.z)
                   && MathUtils.IsEqual(sV4.w, dV4.w);
        }
    }
}
