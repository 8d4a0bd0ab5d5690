/*
 * Field attribute with three ways to target a UI node: the field name with optional includeSelf
 * and forced GetComponent flags, an explicit path, or an indexed path given a start index and a
 * count.
 */
using System;

namespace com.bribevex
{
    /// <summary>
    /// 标记需要自动注入的UI字段：默认按字段名查找子节点，也可指定路径；
    /// 数组/列表用带 ? 的路径，? 依次替换为 startIndex 起的 count 个序号
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AutoUIInjectAttribute : Attribute
    {
        public string path;

        public bool includeSelf;

        public bool isForceGetComponent;

        public int startIndex;

        /// <summary>
        /// Minus one means not indexed; of the constructors, only the three-argument one sets a
        /// count.
        /// </summary>
        public int count = -1;

        public AutoUIInjectAttribute(bool includeSelf = false, bool isForceGetComponent = false)
        {
            this.includeSelf = includeSelf;
            this.isForceGetComponent = isForceGetComponent;
        }

        public AutoUIInjectAttribute(string path)
        {
            this.path = path;
        }

        public AutoUIInjectAttribute(string path, int startIndex, int count)
        {
            this.path = path;
            this.startIndex = startIndex;
            this.count = count;
        }

        /// <summary>
        /// Any count of zero or more counts as indexed, so a path given with count 0 is still
        /// treated as indexed.
        /// </summary>
        public bool IsIndexed
        {
            get { return count >= 0; }
        }
    }
}
