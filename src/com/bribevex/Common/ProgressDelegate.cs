namespace com.bribevex.Common
{
    /// <summary> 文件下载进度进度委托. </summary>
    /// <param name="fileSize">文件大小，单位：字节</param>
    /// <param name="processSize">已经处理的文件大小，单位：字节</param>
    public delegate void ProgressDelegate(long fileSize, long processSize);
}
