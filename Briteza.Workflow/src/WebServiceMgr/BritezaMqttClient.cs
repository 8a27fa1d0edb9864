/*
 * Publishes text messages to an MQTT 3.1.1 broker over raw TCP. Publish connects on first use
 * through _Connect, which sends CONNECT and waits for CONNACK, and then sends each message as a
 * QoS 0 PUBLISH framed by _Send. One lock guards the shared client and stream, and a dropped or
 * refused connection is rebuilt on the next Publish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Briteza.Base.Global;
using Briteza.Workflow.CommonDataInfo;

namespace Briteza.Workflow.WebServiceMgr
{
    /// <summary>
    /// 消息服务器（MQTT 3.1.1）客户端：发布消息。第一次发布时连接（用户名、密码认证）。
    /// NuGet 上的 MQTTnet 只有 net8 以上的版本，这里直接按协议在 TCP 上收发 CONNECT/CONNACK/PUBLISH(QoS 0)/DISCONNECT。
    /// </summary>
    public class BritezaMqttClient : IDisposable
    {
        readonly string m_strHost;
        readonly int m_nPort;
        readonly string m_strUser;
        readonly string m_strPassword;
        /// <summary>
        /// Each instance gets a new random 24-character id, so two clients in one process do not
        /// displace each other on the broker.
        /// </summary>
        readonly string m_strClientID = "briteza_" + Guid.NewGuid().ToString("N").Substring(0, 16);
        readonly object m_lock = new object();
        NetworkStream m_stream;

        /// <summary>底层连接（创建客户端时建立对象，第一次发布时连接）</summary>
        public TcpClient Client { get; private set; }

        /// <param name="_strHost">消息服务器主机；为 null 时取 BritezaWorkflowAppInfo.GetMqttHost()</param>
        public BritezaMqttClient(string _strHost, int _nPort, string _strUser, string _strPassword)
        {
            m_strHost = string.IsNullOrEmpty(_strHost) ? BritezaWorkflowAppInfo.GetMqttHost() : _strHost;
            m_nPort = _nPort;
            m_strUser = _strUser;
            m_strPassword = _strPassword;
            Client = new TcpClient();
        }

        /// <summary>
        /// Writes an MQTT string as a two-byte big-endian length followed by the UTF-8 bytes;
        /// "MQTT" becomes 00 04 followed by its four bytes.
        /// </summary>
        static void _WriteString(List<byte> _buf, string _str)
        {
            byte[] data = Encoding.UTF8.GetBytes(_str ?? "");
            _buf.Add((byte)(data.Length >> 8));
            _buf.Add((byte)(data.Length & 0xFF));
            _buf.AddRange(data);
        }

        /// <summary>固定报头 + 剩余长度（变长编码）+ 内容</summary>
        void _Send(byte _byteHeader, List<byte> _body)
        {
            List<byte> packet = new List<byte> { _byteHeader };
            int nLen = _body.Count;
            // The remaining length uses seven bits per byte, with the high bit marking that more
            // bytes follow: a 200-byte body gives 200 % 128 = 72, sent as 0xC8, then 1, sent as
            // 0x01.
            do
            {
                byte b = (byte)(nLen % 128);
                nLen /= 128;
                packet.Add(nLen > 0 ? (byte)(b | 0x80) : b);
            } while (nLen > 0);
            packet.AddRange(_body);
            m_stream.Write(packet.ToArray(), 0, packet.Count);
            m_stream.Flush();
        }

        void _Connect()
        {
            if (m_stream != null && Client.Connected)
            {
                return;
            }
            // A TcpClient cannot be connected again once it has been used or closed, so a stale
            // one is replaced before connecting.
            if (m_stream != null || Client.Client == null)
            {
                Client.Close();
                Client = new TcpClient();
            }
            try
            {
                Client.Connect(m_strHost, m_nPort);
            }
            catch (SocketException ex)
            {
                throw new ITMException(emErrorCodeLevel.Error, string.Format("连接消息服务器 {0}:{1} 失败：{2}", m_strHost, m_nPort, ex.Message));
            }
            m_stream = Client.GetStream();
            m_stream.ReadTimeout = 10000;
            List<byte> body = new List<byte>();
            _WriteString(body, "MQTT");
            // Protocol level 4 is MQTT 3.1.1, and the flag 0x02 below asks for a clean session.
            body.Add(4);
            byte flags = 0x02;
            if (!string.IsNullOrEmpty(m_strUser)) flags |= 0x80;
            // The password flag is only set together with the user-name flag, because the protocol
            // does not allow a password on its own.
            if (!string.IsNullOrEmpty(m_strUser) && m_strPassword != null) flags |= 0x40;
            body.Add(flags);
            body.Add(0);
            body.Add(60);
            _WriteString(body, m_strClientID);
            if ((flags & 0x80) != 0) _WriteString(body, m_strUser);
            if ((flags & 0x40) != 0) _WriteString(body, m_strPassword);
            _Send(0x10, body);
            byte[] ack = new byte[4];
            int nRead = 0;
            // CONNACK is exactly four bytes (0x20, length 2, session flag, return code); the reads
            // loop because the stream may return fewer bytes at a time.
            while (nRead < 4)
            {
                int n = m_stream.Read(ack, nRead, 4 - nRead);
                if (n <= 0) throw new IOException("消息服务器断开了连接");
                nRead += n;
            }
            // On refusal the stream is dropped, so the next Publish builds a new client and tries
            // again.
            if (ack[0] != 0x20 || ack[3] != 0)
            {
                Client.Close();
                m_stream = null;
                throw new ITMException(emErrorCodeLevel.Error, "消息服务器拒绝连接，返回码：" + ack[3]);
            }
        }

        /// <summary>发布一条消息（QoS 0）</summary>
        public void Publish(string _strTopic, string _strMessage)
        {
            lock (m_lock)
            {
                _Connect();
                List<byte> body = new List<byte>();
                _WriteString(body, _strTopic);
                body.AddRange(Encoding.UTF8.GetBytes(_strMessage ?? ""));
                // 0x30 is PUBLISH with QoS 0 and no retain, so no packet id is written and no
                // reply is awaited.
                _Send(0x30, body);
            }
        }

        public void Dispose()
        {
            lock (m_lock)
            {
                if (m_stream != null && Client.Connected)
                {
                    // 0xE0 is DISCONNECT with a zero remaining length; it is only sent while the
                    // connection still looks open.
                    _Send(0xE0, new List<byte>());
                }
                Client.Close();
                m_stream = null;
            }
        }
    }
}
