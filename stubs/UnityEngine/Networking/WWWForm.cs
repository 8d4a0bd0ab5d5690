// Stand-in for Unity's UnityEngine.WWWForm and WWW (headless engine for .NET; not Unity's code).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<string> m_Names = new List<string>();
        private readonly List<byte[]> m_Values = new List<byte[]>();
        private readonly List<string> m_FileNames = new List<string>();
        private readonly List<string> m_Types = new List<string>();
        private readonly string m_Boundary = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N").Substring(0, 8);
        private bool m_Multipart;

        public void AddField(string fieldName, string value)
        {
            m_Names.Add(fieldName);
            m_Values.Add(Encoding.UTF8.GetBytes(value ?? ""));
            m_FileNames.Add(null);
            m_Types.Add("text/plain; charset=\"utf-8\"");
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            m_Multipart = true;
            m_Names.Add(fieldName);
            m_Values.Add(contents ?? new byte[0]);
            m_FileNames.Add(fileName ?? fieldName + ".dat");
            m_Types.Add(mimeType ?? "application/octet-stream");
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = m_Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    if (m_Multipart)
                    {
                        for (int i = 0; i < m_Names.Count; i++)
                        {
                            string head = "--" + m_Boundary + "\r\nContent-Type: " + m_Types[i] + "\r\nContent-disposition: form-data; name=\""
                                + m_Names[i] + "\"" + (m_FileNames[i] != null ? "; filename=\"" + m_FileNames[i] + "\"" : "") + "\r\n\r\n";
                            Write(stream, head);
                            stream.Write(m_Values[i], 0, m_Values[i].Length);
                            Write(stream, "\r\n");
                        }
                        Write(stream, "--" + m_Boundary + "--\r\n");
                    }
                    else
                    {
                        for (int i = 0; i < m_Names.Count; i++)
                        {
                            Write(stream, (i > 0 ? "&" : "") + Uri.EscapeDataString(m_Names[i]) + "="
                                + Uri.EscapeDataString(Encoding.UTF8.GetString(m_Values[i])));
                        }
                    }
                    return stream.ToArray();
                }
            }
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    public class WWW : CustomYieldInstruction
    {
        private readonly UnityWebRequest m_Request;

        public WWW(string url)
        {
            m_Request = UnityWebRequest.Get(url);
            m_Request.SendWebRequest();
        }

        public override bool keepWaiting
        {
            get { return !m_Request.isDone; }
        }

        public string error
        {
            get
            {
                if (!m_Request.isDone)
                {
                    return null;
                }
                if (m_Request.isNetworkError)
                {
                    return m_Request.error;
                }
                // The status text is the HttpStatusCode enum name, so 404 gives "404 NotFound",
                // and a code with no named member repeats the number, such as "599 599"; Unity's
                // WWW gives the HTTP reason phrase, as in "404 Not Found".
                return m_Request.responseCode >= 400 ? m_Request.responseCode + " " + HttpStatus(m_Request.responseCode) : null;
            }
        }

        private static string HttpStatus(long code)
        {
            return ((System.Net.HttpStatusCode)code).ToString();
        }
    }
}
