using System;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;

namespace Galvefen.Comm
{
    /// <summary>
    /// The link to the controller (App.MainModel.myDevice): a TCP connection or a serial port.
    /// Open* and Close never throw; a failure leaves Connected false and the reason in sErrorMessage.
    /// They lock the device, as MyProtocolAobClient does around each request, so the link is not
    /// reopened under a request that is waiting for its reply.
    /// </summary>
    public class CommDevice
    {
        TcpClient tcpClient = null;
        SerialPort serialPort = null;
        Stream stream = null;

        /// <summary>Receive (and connect) timeout in milliseconds, applied when the link opens.</summary>
        public int nReceiveTimeout = 1000;
        public string sErrorMessage = "";

        public bool Connected
        {
            get { return stream != null; }
        }

        internal Stream Stream
        {
            get { return stream; }
        }

        public bool OpenTcp(string sIP, int nPort)
        {
            lock (this)
                return OpenTcpLocked(sIP, nPort);
        }

        bool OpenTcpLocked(string sIP, int nPort)
        {
            Close();
            TcpClient client = new TcpClient();
            try
            {
                IAsyncResult ar = client.BeginConnect(sIP, nPort, null, null);
                if (!ar.AsyncWaitHandle.WaitOne(nReceiveTimeout) || !client.Connected)
                {
                    client.Close();
                    sErrorMessage = "TCP " + sIP + ":" + nPort + ": no answer";
                    return false;
                }
                client.EndConnect(ar);
                client.NoDelay = true;
                tcpClient = client;
                stream = client.GetStream();
                stream.ReadTimeout = nReceiveTimeout;
                stream.WriteTimeout = nReceiveTimeout;
                sErrorMessage = "";
                return true;
            }
            catch (Exception e)
            {
                client.Close();
                sErrorMessage = "TCP " + sIP + ":" + nPort + ": " + e.Message;
                return false;
            }
        }

        public bool OpenSerial(string sPortName, int nBaud)
        {
            lock (this)
                return OpenSerialLocked(sPortName, nBaud);
        }

        bool OpenSerialLocked(string sPortName, int nBaud)
        {
            Close();
            SerialPort port = null;
            try
            {
                port = new SerialPort(sPortName, nBaud, Parity.None, 8, StopBits.One);
                port.ReadTimeout = nReceiveTimeout;
                port.WriteTimeout = nReceiveTimeout;
                port.Open();
                serialPort = port;
                stream = port.BaseStream;
                sErrorMessage = "";
                return true;
            }
            catch (Exception e)
            {
                if (port != null) port.Dispose();
                sErrorMessage = sPortName + ": " + e.Message;
                return false;
            }
        }

        public void Close()
        {
            lock (this)
            {
                stream = null;
                try
                {
                    if (tcpClient != null)
                        tcpClient.Close();
                    if (serialPort != null)
                        serialPort.Close();
                }
                catch (Exception)
                {
                }
                tcpClient = null;
                serialPort = null;
            }
        }

        /// <summary>Drops bytes left over from an earlier reply that came too late.</summary>
        internal void DiscardInput()
        {
            if (serialPort != null)
                serialPort.DiscardInBuffer();
            else if (tcpClient != null)
            {
                NetworkStream ns = tcpClient.GetStream();
                byte[] buf = new byte[256];
                while (ns.DataAvailable)
                    ns.Read(buf, 0, buf.Length);
            }
        }
    }
}
