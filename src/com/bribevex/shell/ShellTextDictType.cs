namespace com.bribevex.shell
{
    /// <summary>
    /// 壳子文字表 shell_text_dict 的Id
    /// </summary>
    public enum ShellTextDictType
    {
        /// <summary> 加载资源中. </summary>
        LoadingResource = 1,

        /// <summary> 下载补丁版本信息. </summary>
        DownloadPatchVersion = 2,

        /// <summary> 处理补丁版本信息. </summary>
        HandlePatchVersion = 3,

        /// <summary> 下载补丁 {0} {1:F2}M/{2:F2}M. </summary>
        DownloadPatch = 4,

        /// <summary> 解压补丁. </summary>
        DecompressPatch = 5,

        /// <summary> 数据补丁已更新，需要重启. </summary>
        BytesPatch = 6,

        /// <summary> 解包补丁. </summary>
        UnpackPatch = 7,
    }
}
