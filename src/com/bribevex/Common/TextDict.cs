/*
 * Maps the enum name of each text-dictionary row id to that id, so text can be fetched by name or
 * by TextDictType and optionally formatted with parameters.
 */
using System.Collections.Generic;

namespace com.bribevex.Common
{
    public class TextDict
    {
        private readonly Dictionary<string, int> _textDict;

        public TextDict()
        {
            _textDict = new Dictionary<string, int>();

        }

        /// <summary>
        /// Needs the TableTemplateTextDict table already registered in DataManager; Dictionary.Add
        /// throws if two rows yield the same name.
        /// </summary>
        public void ReInit()
        {
            _textDict.Clear();
            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateTextDict>(
                tableTemplate => _textDict.Add(((TextDictType)tableTemplate.TemplateId).ToString(), tableTemplate.TemplateId));
        }

        public bool UnInitOrNull()
        {
            return _textDict == null || _textDict.Count == 0;
        }

        /// <summary>
        /// Unknown keys, including any lookup made before ReInit, return an empty string.
        /// </summary>
        public string GetString(string key)
        {
            if (_textDict.ContainsKey(key))
                return ManagerMediator.DataManager.GetTableData<TableTemplateTextDict>(_textDict[key]).GetText();
            return string.Empty;
        }

        public string GetString(TextDictType textInfo)
        {
            return GetString(textInfo.ToString());
        }

        public string GetString(TextDictType textInfo, params object[] param)
        {
            string value = GetString(textInfo);
            // A null parameter array returns the text unformatted.
            if (param == null)
                return value;
            return StringUtils.FormatUIString(value, param);
        }
    }
}
