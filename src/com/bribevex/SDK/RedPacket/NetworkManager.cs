/*
 * Sends JSON POST requests to the red packet server as coroutines started on the
 * UnityMainThreadDispatcher instance. Each successful response becomes a Message tagged with the
 * caller's protocol name. Responses wait in a shared FIFO queue until a poller drains them with
 * HasBufferedMessage and GetBufferedMessage. A malformed URL or a failed request only logs and
 * fires errorHandlerAction, and nothing is queued for it. Requests run side by side, so the queue
 * follows completion order, not send order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.Networking;

namespace com.bribevex.SDK.RedPacket
{
    /// <summary>
    /// 红包服务器的 HTTP 通信：POST JSON，回包按协议名缓存，由 RedPacketManager.Update 逐条取出
    /// </summary>
    public static class NetworkManager
    {
        //网络错误回调
        public static Action errorHandlerAction;

        /// <summary>
        /// Shared by every request in flight; Init empties it and drops any replies not yet read.
        /// </summary>
        private static readonly Queue<Message> s_BufferedMessages = new Queue<Message>();

        public static void Init()
        {
            s_BufferedMessages.Clear();
        }

        /// <summary>
        /// Returns at once; timeout is in milliseconds, and the reply shows up later in the queue.
        /// </summary>
        public static void SendMessage(string url, string type, byte[] payload, int timeout)
        {
            UnitySingletonPersistent<UnityMainThreadDispatcher>.Instance.StartCoroutine(Post(url, type, payload, timeout));
        }

        public static bool HasBufferedMessage()
        {
            return s_BufferedMessages.Count > 0;
        }

        public static Message GetBufferedMessage()
        {
            // Returns null on an empty queue instead of throwing, as Queue.Dequeue would.
            return s_BufferedMessages.Count > 0 ? s_BufferedMessages.Dequeue() : null;
        }

        public static string GetUDID()
        {
            return DeviceInfo.Instance.UDID;
        }

        private static IEnumerator Post(string url, string type, byte[] payload, int timeout)
        {
            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                LogManager.LogError("红包服务器地址错误", url);
                errorHandlerAction?.Invoke();
                yield break;
            }

            using (UnityWebRequest request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST))
            {
                request.uploadHandler = new UploadHandlerRaw(payload);
                request.downloadHandler = new DownloadHandlerBuffer();
                request.SetRequestHeader("Content-Type", "application/json");
                // UnityWebRequest.timeout takes whole seconds, so the milliseconds are divided and
                // floored at 1: 2500 becomes 2, and 500 becomes 0 and then 1. The floor matters
                // because a timeout of 0 means the request never times out.
                request.timeout = Mathf.Max(1, timeout / 1000);
                yield return request.SendWebRequest();

                if (request.result != UnityWebRequest.Result.Success)
                {
                    LogManager.LogError("红包请求失败", type, request.error);
                    errorHandlerAction?.Invoke();
                    yield break;
                }

                // A null body is queued as an empty array, so Payload is never null.
                s_BufferedMessages.Enqueue(new Message(type, request.downloadHandler.data ?? new byte[0]));
            }
        }
    }
}
