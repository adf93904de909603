/*
 * Keeps one TCP client socket to a configured address. Send connects lazily on every call, while
 * Receive only polls data already buffered. A change of address, or a send error, sets bReconnect.
 * The next Send then rebuilds the socket before sending.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace CommonLib
{
	public class TcpSock
	{
		string	strIP;
		int		nPort;
		IPEndPoint ipEP;
		Socket client = null;
		byte[] data = new byte[1024];
		bool bConnected = false;
		private int nErrorCount = 0;
		private bool bReconnect = false;

		public TcpSock()
		{
		}

		public void SetServerAddr(string strIP, int nPort)
		{
			// Only a real change of address forces a new socket on the next Connect.
			if( this.strIP != strIP || this.nPort != nPort)
				bReconnect = true;

			this.strIP = strIP;
			this.nPort = nPort;
		}

		public bool Connect(string strIP, int nPort)
		{
			try
			{
				this.strIP = strIP;
				this.nPort = nPort;

				// Discards the old socket reference so a fresh one is created and connected below.
				if( bReconnect )
				{
					client = null;
					bReconnect = false;
					bConnected = false;
				}

				if (client == null)
					client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);


				// Connects only once; later calls with the same address reuse the open socket.
				if (!bConnected)
				{
					if (client == null) return false;
					ipEP = new IPEndPoint(IPAddress.Parse(strIP), nPort);
					client.Connect(ipEP);
					bConnected = true;
					nErrorCount = 0;
				}
			}
			catch (SocketException e)
			{
				client = null;
				Console.WriteLine("Unable to connect to client : {0}", e.ToString());
				return false;
			}

			return true;
		}

		public int Receive(byte[] data)
		{
			// While bReconnect is set, Receive returns 0 until a Send or Connect rebuilds the
			// connection.
			if (client == null || bReconnect) return 0;

			int n = 0; 
			try
			{
				if( client != null )
				{
					// Returns the number of bytes read into data (at most data.Length), or 0 when
					// nothing waits or a socket error occurs.
					n = client.Available;
					// Receive is only called when bytes are already buffered, so the call does not
					// wait for data.
					if( n > 0 )
					{
						n = client.Receive(data);
						nErrorCount = 0;
					}

					if (n < 0)
						bReconnect = true;
				}
			}
			catch (SocketException)	
			{
				nErrorCount++;
				if (nErrorCount > 300)
				{
					nErrorCount = 0;
				}
				return 0;
			}
			return n;
		}

		public bool Send(byte[] data)
		{
			// Connects or reconnects first, so Send works without a prior Connect call.
			Connect(strIP, nPort);
			if (client == null) return false;
			try
			{
				client.Send(data);
			}
			catch (SocketException )
			{
				bReconnect = true;
				return false;
			}

			return true;
		}

		public bool Close()
		{
			if (client != null)
			{
				client.Close();
				client = null;
				bConnected = false;
				return true;
			}
			else
				return false;

		}
	}
}
