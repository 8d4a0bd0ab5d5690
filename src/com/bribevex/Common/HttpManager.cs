/*
 * Uploads log archives. UploadLogFiles starts a coroutine unless one is already running. The
 * coroutine waits for LogManager to compress the logs, then picks the upload URL. It posts each
 * zip as a form with the device udid, one request at a time. The zips are deleted only when every
 * file was sent; a read or HTTP failure stops the loop and keeps them. The busy flag is reset at
 * both ends of the coroutine.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace com.bribevex.Common
{
    /// <summary>
    /// HTTP 管理器
    /// </summary>
    public class HttpManager
    {
        /// <summary>
        /// Set while a coroutine runs, so a second UploadLogFiles call returns at once instead of
        /// starting a parallel upload.
        /// </summary>
        private bool _isUploadingLogFiles;

        /// <summary>
        /// 归档日志并上传到当前渠道的日志地址（渠道表 LogUploadURI，缺省为 PathUtils.LogUploadUrl）
        /// </summary>
        public void UploadLogFiles()
        {
            if (_isUploadingLogFiles)
            {
                return;
            }

            _isUploadingLogFiles = true;
            ContextEntranceUtils.StaticStartCoroutine(UploadLogFilesAsync());
        }

        private IEnumerator UploadLogFilesAsync()
        {
            // Compression finishes before the file list is read, so the freshly zipped logs are
            // included.
            yield return LogManager.Instance.CompressAllLogFiles();

            var url = GetLogUploadUrl();
            var files = LogManager.Instance.GetLogZipFiles();
            if (string.IsNullOrEmpty(url) || files == null || files.Length == 0)
            {
                LogManager.Log("UploadLogFiles: nothing sent, url[", url, "] files[", files == null ? 0 : files.Length, "]");
                _isUploadingLogFiles = false;
                yield break;
            }

            var isAllSent = true;
            foreach (var file in files)
            {
                byte[] bytes;
                try
                {
                    bytes = File.ReadAllBytes(file);
                }
                catch (IOException e)
                {
                    LogManager.LogWarning("UploadLogFiles can't read ", file, " ", e.Message);
                    isAllSent = false;
                    break;
                }

                var form = new WWWForm();
                form.AddField("udid", UnitySingletonPersistent<SDK.PlatformDevice>.Instance.Udid);
                form.AddBinaryData("file", bytes, Path.GetFileName(file));
                var request = UnityWebRequest.Post(url, form);
                yield return request.Send();
                // Success needs no error text and exactly code 200, so even a 204 response stops
                // the loop and keeps the files.
                if (!string.IsNullOrEmpty(request.error) || request.responseCode != 200)
                {
                    LogManager.LogWarning("UploadLogFiles failed ", file, " code:", request.responseCode, " error:", request.error);
                    isAllSent = false;
                    break;
                }
            }

            if (isAllSent)
            {
                LogManager.Instance.DeleteLogZipFiles();
            }

            _isUploadingLogFiles = false;
        }

        /// <summary>
        /// A non-empty LogUploadURI on the current channel's table row wins. With no channel
        /// config, no row or an empty value, PathUtils.LogUploadUrl is used.
        /// </summary>
        private static string GetLogUploadUrl()
        {
            var channelConfig = ManagerMediator.ConfigManager.ChannelConfig;
            var channel = channelConfig == null ? null : ManagerMediator.DataManager.GetTableData<TableTemplateChannel>(channelConfig.ChannelID);
            if (channel != null && !string.IsNullOrEmpty(channel.LogUploadURI))
            {
                return channel.LogUploadURI;
            }

            return PathUtils.LogUploadUrl;
        }
    }
}
