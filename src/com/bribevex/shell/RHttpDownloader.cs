/*
 * Downloads one URL to a file in its own persistent GameObject. Load creates the component and
 * starts a coroutine that sends a HEAD request to check the URL, then a GET whose body
 * MemoryDownloadHandler streams into a .download file, which is moved to the final path on
 * success. Callers wait with WaitForCompleteAsync, read IsError, and call Dispose to destroy the
 * object; if it is destroyed mid-transfer, OnDestroy aborts the request and marks an error. With
 * useContinue, an existing .download file is appended to and a Range header asks only for the
 * rest.
 */
using System;
using System.Collections;
using System.IO;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.Networking;

namespace com.bribevex.shell
{
    public class RHttpDownloader : MonoBehaviour ,IDisposable
    {
        public string SaveFullPath
        {
            get { return _saveFullPath; }
        }

        private string _saveFullPath;
        private string _tempDownloadPath;
        private bool _useContinue;
        private MemoryDownloadHandler _downloadHandler;
        private UnityWebRequest _uwr;
        private FileStream _downloadFileStream;
        private int _timeOut;
        /// <summary>
        /// UWR返回发现就是真的完成了，
        /// </summary>
        private bool _finishedFlag;
        private bool ErrorFlag;
        private Action<long, long> _receiveDataAction;

        public int TotalSize = int.MaxValue;

        /// <summary>
        /// Stored lower-cased, and the lower-cased form is what gets requested.
        /// </summary>
        public string Url { get; private set; }

        /// <summary>
        /// True as soon as an error is flagged, and after the download coroutine ends whether or
        /// not it succeeded, so callers check IsError afterwards.
        /// </summary>
        public bool IsFinished
        {
            get { return ErrorFlag || _finishedFlag; }
        }

        public bool IsError
        {
            get { return ErrorFlag; }
        }

        public float Progress { get; private set; }

        /// <summary>
        /// Instances come only from Load, through AddComponent.
        /// </summary>
        private RHttpDownloader()
        {
        }

        /// <summary>
        /// Polls once per frame and logs the URL when the download ended in error.
        /// </summary>
        public IEnumerator WaitForCompleteAsync()
        {
            while (!IsFinished)
            {
                yield return null;
            }

            if (IsError)
            {
                LogManager.LogError("Load fail : ", Url);
            }
        }

        /// <summary>
        /// saveFullPath 以_tempDownloadPath为防断档补充.
        /// 检测下载文件夹下面有没有对应的.download文档， 有的化 就继续下载
        /// 将uwr返回接收 然后构造到 download handle 的fs里面 ，直接就写到了文件里面.
        /// </summary>
        public static RHttpDownloader Load(string url, string saveFullPath,Action<long,long> receiveDataAction ,bool useContinue = false,int timeout = 5)
        {
            // Each download gets its own GameObject that survives scene loads; the caller owns it
            // and destroys it through Dispose, as the dispatchers do with using.
            RHttpDownloader downloader = new GameObject("HttpDownloader+" + url).AddComponent<RHttpDownloader>();
            downloader.Init(url, saveFullPath,receiveDataAction, useContinue,timeout);

            DontDestroyOnLoad(downloader.gameObject);

            return downloader;
        }

        private void Init(string url, string saveFullPath,Action<long,long> receiveDataAction, bool useContinue,int timeout = 10)
        {
            Url = url.ToLower();
            _saveFullPath = saveFullPath;
            // Partial data goes to a sibling file with a .download extension, e.g.
            // 'cfg/appinfo.json' is first written as 'cfg/appinfo.download'.
            _tempDownloadPath = Path.ChangeExtension(_saveFullPath, ".download");
            _useContinue = useContinue;
            _timeOut = timeout;
            _receiveDataAction = receiveDataAction;

            StartCoroutine(StartDownloadWebRequest(Url));
        }

        private IEnumerator StartDownloadWebRequest(string url)
        {
            PathUtils.DirectoryCreate(Path.GetDirectoryName(_saveFullPath));
            
            yield return ResumeDownload(url);
            
        
            // Runs after success and failure alike.
            OnFinish();
        }

        private IEnumerator ResumeDownload(string url)
        {
            FileStream downloadFileStream;
            long startPos;

            // OpenWrite starts at position 0, so seeking by the file length moves to the end: with
            // 3000 bytes on disk, startPos is 3000 and the GET later sends 'bytes=3000-'.
            if (_useContinue && File.Exists(_tempDownloadPath))
            {
                downloadFileStream = File.OpenWrite(_tempDownloadPath);
                startPos = downloadFileStream.Length;
                downloadFileStream.Seek(startPos, SeekOrigin.Current);
                LogManager.Log("Resume.... from {0}", startPos);
            }
            else
            {
                // Deleted first because FileMode.CreateNew throws when the file already exists.
                FileUtils.FileDelete(_tempDownloadPath);
                downloadFileStream = new FileStream(_tempDownloadPath, FileMode.CreateNew);
                startPos = 0;
            }
            
            _downloadFileStream = downloadFileStream;
            // The HEAD request checks the URL within the timeout before any body is fetched; any
            // error, or a code other than 200 or 206, fails the download.
            _uwr = UnityWebRequest.Head(url);
            _uwr.timeout = _timeOut;
            yield return _uwr.Send();
            
            
            if (!string.IsNullOrEmpty(_uwr.error) 
                || (_uwr.responseCode != 200 && _uwr.responseCode != 206))
            {
                
                LogManager.LogErrorFormat("下载{0}失败, code:{1}, error:{2}", url, _uwr.responseCode, _uwr.error);
                ErrorFlag = true;
                downloadFileStream.Close();
                downloadFileStream.Dispose();
                yield break;
            }

            LogManager.LogFormat("开始下载{0}, 存放目录{1}", url, _saveFullPath);
            
            
            _downloadHandler = new MemoryDownloadHandler(downloadFileStream, _receiveDataAction);
            // The GET writes through MemoryDownloadHandler straight into the file stream, and
            // disposing the request also disposes the handler.
            _uwr = new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET, _downloadHandler, null)
            {
                chunkedTransfer = true,
                disposeDownloadHandlerOnDispose = true,
            };

            if (startPos > 0)
            {
                _uwr.SetRequestHeader("Range", "bytes=" + startPos + "-");
            }
            
            yield return _uwr.Send();
            
            // Closed before the outcome is checked so the file handle is released before the move.
            downloadFileStream.Close();
            downloadFileStream.Dispose();

            if (string.IsNullOrEmpty(_uwr.error))
            {
                // Accepted outcomes are a full 200 body on a fresh start or a 206 partial body
                // appended to the earlier bytes.
                if ((_uwr.responseCode == 200 && startPos == 0) || _uwr.responseCode == 206)
                {
                    FileUtils.FileMove(_tempDownloadPath, _saveFullPath);
                    yield break;
                }
            }

            // A resumed request answered with 200 means the server ignored Range and sent the
            // whole file after the old bytes, so the .download file is deleted and the next
            // attempt starts from zero.
            if (startPos > 0 && _uwr.responseCode == 200)
            {
                FileUtils.FileDelete(_tempDownloadPath);
            }

            LogManager.LogErrorFormat("下载{0}失败, code:{1}, error:{2}", url, _uwr.responseCode, _uwr.error);
            ErrorFlag = true;
        }

        private void OnFinish()
        {
            _finishedFlag = true;
        }

        /// <summary>
        /// Runs when destroyed mid-transfer, e.g. Dispose before completion: marks the download
        /// finished with an error, aborts the request and releases the file stream.
        /// </summary>
        private void OnDestroy()
        {
            if (!_finishedFlag)
            {
                _finishedFlag = true;
                ErrorFlag = true;
                if (_uwr != null)
                {
                    _uwr.Abort();
                }
                if (_downloadFileStream != null)
                {
                    _downloadFileStream.Dispose();
                }
                LogManager.LogFormat("[HttpDownloader]Not finish but destroy: {0}", Url);
            }
        }
        
        public void Dispose () 
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// 表示一次完整下载 包含().download这样的暂时下载文件..
        /// 
        ///  主要传入的是 paramter文件流  和 进度回调
        ///  存储.
        ///
        /// </summary>
        public class MemoryDownloadHandler : DownloadHandlerScript
        {
            private const int MAXDATAAYSIZE = 204800;

            private long ContentLength;
            private long DownloadedLength;
            private readonly Stream _stream;
            private readonly Action<long, long> _receiveDataAction;

            /// <summary>
            /// The preallocated 204800-byte buffer is handed to DownloadHandlerScript, which reuses
            /// it for each chunk; only the first dataLength bytes hold new data.
            /// </summary>
            public MemoryDownloadHandler(Stream stream, Action<long, long> receiveDataAction) : base(new byte[MAXDATAAYSIZE])
            {
                _stream = stream;
                _receiveDataAction = receiveDataAction;
            }

            /// <summary>
            /// Returning false tells UnityWebRequest to stop the transfer.
            /// </summary>
            protected override bool ReceiveData(byte[] receivedData, int dataLength)
            {
                if (_stream == null)
                {
                    LogManager.LogError("LoggingDownloadHandler :: ReceiveData - stream is null");
                    return false;
                }
                
                
                if (receivedData.Length < 1)
                {
                    LogManager.LogError("LoggingDownloadHandler :: ReceiveData - received a null/empty buffer");
                    return false;
                }

                _stream.Write(receivedData, 0, dataLength);

                DownloadedLength += dataLength;

                if (_receiveDataAction != null)
                {
                    // Reports (expected length, bytes so far in this request); on a resumed
                    // download both cover only the remaining range, because the Content-Length of
                    // a 206 response is the size of that part.
                    _receiveDataAction(ContentLength,DownloadedLength);
                }
       

                return true;
            }

            /// <summary>
            /// Nothing to finish here; ResumeDownload closes the stream.
            /// </summary>
            protected override void CompleteContent()
            {
            }

            protected override void ReceiveContentLength(int contentLength)
            {
                ContentLength = contentLength;
            }
        }
    }
}
