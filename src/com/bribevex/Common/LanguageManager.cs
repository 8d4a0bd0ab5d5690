/*
 * Looks up display text by id in the language table for the current LanguageType. LanguageType
 * starts as SimplifiedChinese, and only this class can set it. The SetText overloads write into a
 * UI Text, and the id overload resolves the content first.
 */
using UnityEngine.UI;

namespace com.bribevex.Common
{
    /// <summary>
    /// 多语言：按当前语言从语言表 language 取文字
    /// </summary>
    public static class LanguageManager
    {
        public static readonly int LanguageTypeCount = TypeUtils.GetEnumCount<LanguageType>();

        public static LanguageType LanguageType { get; private set; } = LanguageType.SimplifiedChinese;

        public static bool IsContainsContent(int id)
        {
            return ManagerMediator.DataManager.IsTableContainsRow<TableTemplateLanguage>(id);
        }

        public static string ToContent(int id)
        {
            // A missing id is logged and gives an empty string, so SetText by id blanks the label
            // instead of keeping its old text.
            if (!IsContainsContent(id))
            {
                LogManager.LogError("语言表中找不到Id ", id);
                return string.Empty;
            }
            return ManagerMediator.DataManager.GetTableData<TableTemplateLanguage>(id).GetContent(LanguageType);
        }

        public static void SetText(Text text, string content)
        {
            // The content is logged with the error, so the text that was not shown can still be
            // identified.
            if (null == text)
            {
                LogManager.LogError("LanguageManager.SetText: text is null, content ", content);
                return;
            }
            text.text = content;
        }

        public static void SetText(Text text, int id)
        {
            SetText(text, ToContent(id));
        }
    }
}
