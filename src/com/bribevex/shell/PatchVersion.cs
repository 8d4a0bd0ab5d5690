/*
 * JSON shape of patchversion.json, read with JsonUtility; ContainBytes is read at the same indices
 * as PatchFiles.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.shell
{
    [Serializable]
    public class PatchVersion
    {
        public string AppVersion;
        public int UpdateDataVersion;
        public int UpdateCodeVersion;
        public string ResourceVersion;
        public List<bool> ContainBytes = new List<bool>();
        public List<string> PatchFiles = new List<string>();
    }
}
