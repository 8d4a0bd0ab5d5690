/*
 * Three switches read from JSON that choose asset-bundle loading, in builds and in the editor, and
 * logging.
 */
using System;

namespace com.bribevex.Common
{
    [Serializable]
    public class ClientResourceConfig : JsonData
    {
        public bool IsLoadAssetBundle;
        public bool IsEditorLoadAssetBundle;
        public bool IsShowLog;
    }
}
