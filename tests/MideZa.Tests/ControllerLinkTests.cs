/*
 * Checks MyProtocolAobClient against a ControllerServer started on a free loopback port:
 * information and status reads, CPU run and pause commands, the console poll, configuration items,
 * download and upload of a source block, point writes read back, and failures when the peer closes
 * or stays silent. The constructor starts the server, opens a CommDevice over TCP to it and wraps
 * that device in the client; Dispose closes the device before stopping the server. Every request
 * returns a code, and results arrive through ReturnData and sErrorMessage, which the tests read
 * after each call.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using CommonLib;
using ControllerStandIn;
using Galvefen.Comm;
using MideZa.Logic;
using Xunit;

namespace MideZa.Tests
{
    /// <summary>The controller client against the controller stand-in on a free loopback port.</summary>
    public class ControllerLinkTests : IDisposable
    {
        /// <summary>
        /// Station number sent with every request; it shows as the FF byte in the traced frames.
        /// </summary>
        const int STATION = 255;
        readonly ControllerServer server = new ControllerServer();
        readonly CommDevice device = new CommDevice();
        readonly MyProtocolAobClient client;

        public ControllerLinkTests()
        {
            server.Start(0);
            // The device's error text is passed as the assertion message so a failed open says
            // why.
            Assert.True(device.OpenTcp(IPAddress.Loopback.ToString(), server.Port), device.sErrorMessage);
            client = new MyProtocolAobClient(device);
        }

        public void Dispose()
        {
            device.Close();
            server.Stop();
        }

        ushort[] Status()
        {
            // Reads ten words of table 255 starting at 0 as a ushort array; word 5 holds the CPU
            // status the tests compare.
            Assert.Equal(EnumProtocolReturnCode.Success, client.ReadBlock(STATION, 255, 0, 10, "RW"));
            return (ushort[])client.ReturnData;
        }

        [Fact]
        public void InformationStatusCpuCommandsAndConsole()
        {
            List<string> traffic = new List<string>();
            // Traffic hands each frame out as text starting "TX" for sent and "RX" for received,
            // collected here in order.
            client.Traffic += traffic.Add;
            Assert.Equal(EnumProtocolReturnCode.Success, client.SystemGetInformation(STATION, 1));
            Assert.Equal(server.sModelName, client.ReturnData);
            // Request and reply share the same four leading bytes, starting with 02 and the
            // station FF.
            Assert.StartsWith("TX 02 FF 52 49", traffic[0]);
            Assert.StartsWith("RX 02 FF 52 49", traffic[1]);

            // The CPU status starts as CPU_STATUS_CLEAR on a fresh server.
            Assert.Equal(MyProtocolAobClient.CPU_STATUS_CLEAR, Status()[5]);
            Assert.Equal(EnumProtocolReturnCode.OK, client.CommandCPU(STATION, MyProtocolAobClient.CC_CPU_STATUS, MyProtocolAobClient.CPU_STATUS_RUN));
            Assert.Equal(MyProtocolAobClient.CPU_STATUS_RUN, Status()[5]);
            client.CommandCPU(STATION, MyProtocolAobClient.CC_CPU_STATUS, MyProtocolAobClient.CPU_STATUS_PAUSE);
            Assert.Equal(MyProtocolAobClient.CPU_STATUS_PAUSE, Status()[5]);

            // The console channel chosen with a CPU command decides the text the poll reads.
            client.CommandCPU(STATION, MyProtocolAobClient.CC_CHANNEL_DEBUG, 2);
            Assert.Equal(EnumProtocolReturnCode.Success, client.UserCommandZI(STATION, 0));
            // Channel 2 was chosen just before, so the console text starts with "CH2 ".
            Assert.StartsWith("CH2 ", (string)client.ReturnData);
        }

        [Fact]
        public void ConfigurationWrittenIsReadBack()
        {
            Assert.Equal(EnumProtocolReturnCode.SUCCESS, client.SystemGetConfiguration(STATION, 11));
            // Item 11 reads as an 8-byte array before anything is written.
            Assert.Equal(8, ((byte[])client.ReturnData).Length);
            // Only the first nLength bytes of the buffer count, as the forms pass oversized buffers.
            byte[] buf = { 0, 0, 0x25, 0x80, 1, 7, 2, 0, 99, 99 };
            Assert.Equal(EnumProtocolReturnCode.SuccessAt, client.SystemSetConfiguration(STATION, 11, 8, buf));
            // Reading item 11 back after the set gives exactly the first eight bytes of buf.
            Assert.Equal(EnumProtocolReturnCode.EnumDone, client.SystemGetConfiguration(STATION, 11));
            Assert.Equal(new byte[] { 0, 0, 0x25, 0x80, 1, 7, 2, 0 }, client.ReturnData);
            // An unknown item leaves ReturnData null and carries the server's refusal text in
            // sErrorMessage.
            Assert.Equal(EnumProtocolReturnCode.Refused, client.SystemGetConfiguration(STATION, 8));
            Assert.Null(client.ReturnData);
            Assert.Equal("no configuration item 8", client.sErrorMessage);
        }

        [Fact]
        public void RequestWithoutControllerFailsWithMessage()
        {
            // One reply first: the server has then taken the link on, so Stop is sure to close it.
            Assert.Equal(EnumProtocolReturnCode.Success, client.SystemGetInformation(STATION, 1));
            server.Stop();
            // With the server stopped the request times out, the data is cleared and the device is
            // left disconnected.
            Assert.Equal(EnumProtocolReturnCode.Timeout, client.SystemGetInformation(STATION, 1));
            Assert.Null(client.ReturnData);
            Assert.NotEqual("", client.sErrorMessage);
            Assert.False(device.Connected);
            // Once disconnected, requests fail at once with NotConnected, and reopening fails
            // because nothing listens any more.
            Assert.Equal(EnumProtocolReturnCode.NotConnected, client.ReadBlock(STATION, 255, 0, 10, "RW"));
            Assert.StartsWith("not connected", client.sErrorMessage);
            Assert.False(device.OpenTcp(IPAddress.Loopback.ToString(), server.Port));
            Assert.NotEqual("", device.sErrorMessage);
        }

        [Fact]
        public void SilentControllerTimesOut()
        {
            // This listener accepts connections but never reads or replies, so requests can only
            // time out.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            // A short receive timeout of 300 keeps this test quick.
            CommDevice link = new CommDevice { nReceiveTimeout = 300 };
            Assert.True(link.OpenTcp(IPAddress.Loopback.ToString(), ((IPEndPoint)silent.LocalEndpoint).Port));
            MyProtocolAobClient c = new MyProtocolAobClient(link);
            Assert.Equal(EnumProtocolReturnCode.Timeout, c.UserCommandZI(STATION, 0));
            Assert.StartsWith("no reply within", c.sErrorMessage);
            // Unlike a closed peer, a silent one leaves the link connected after the timeout.
            Assert.True(link.Connected);
            link.Close();
            silent.Stop();
        }

        [Fact]
        public void DownloadedSourceIsUploaded()
        {
            // Before any download there is nothing to upload, so NoData comes back with the
            // message "no data".
            Assert.Equal(EnumProtocolReturnCode.NoData, client.UploadFile(STATION, 0, 100));
            Assert.Equal("no data", client.sErrorMessage);

            // For a source file Make puts four zero bytes before the data, here 253 ASCII bytes.
            byte[] block = DownloadData.Make(DownloadData.DOWNLOAD_KIND_SRCFILE, Encoding.ASCII.GetBytes(new string('x', 250) + "end"));
            // The download runs start, file 1, file 0, end; uploading file 0 afterwards returns
            // the whole block, while file 2 was never sent.
            Assert.Equal(EnumProtocolReturnCode.Success, client.DownloadStart(STATION));
            Assert.Equal(EnumProtocolReturnCode.Success, client.DownloadFile(STATION, 1, new byte[] { 1, 2, 3 }, 100));
            Assert.Equal(EnumProtocolReturnCode.Success, client.DownloadFile(STATION, 0, block, 100));
            Assert.Equal(EnumProtocolReturnCode.Success, client.DownloadEnd(STATION));
            Assert.Equal(EnumProtocolReturnCode.Success, client.UploadFile(STATION, 0, 100));
            Assert.Equal(block, client.ReturnData);
            Assert.Equal(EnumProtocolReturnCode.NoData, client.UploadFile(STATION, 2, 100));
        }

        [Fact]
        public void WrittenPointsAreReadBack()
        {
            Assert.Equal(EnumProtocolReturnCode.Success, client.WriteWord(STATION, 6, 10, 54321));
            // Setting bit 3 of word 1 in table 2 makes that word read back as 8, which is 1
            // shifted left by 3.
            Assert.Equal(EnumProtocolReturnCode.Success, client.WriteBit(STATION, 2, 1, 3, true));
            Assert.Equal(EnumProtocolReturnCode.Success, client.WriteDWord(STATION, 6, 20, 0x12345678));
            Assert.Equal(EnumProtocolReturnCode.Success, client.WriteFloat(STATION, 6, 30, 2.5f));
            Assert.Equal(EnumProtocolReturnCode.Success, client.ReadBlock(STATION, 6, 10, 1, "RW"));
            Assert.Equal(new ushort[] { 54321 }, client.ReturnData);
            Assert.Equal(EnumProtocolReturnCode.Success, client.ReadBlock(STATION, 2, 1, 1, "RW"));
            Assert.Equal(new ushort[] { 8 }, client.ReturnData);
            // The last argument picks the element type: "RW" gives ushort[], "RD" uint[] and "RF"
            // float[].
            Assert.Equal(EnumProtocolReturnCode.Success, client.ReadBlock(STATION, 6, 20, 1, "RD"));
            Assert.Equal(new uint[] { 0x12345678 }, client.ReturnData);
            Assert.Equal(EnumProtocolReturnCode.Success, client.ReadBlock(STATION, 6, 30, 1, "RF"));
            Assert.Equal(new float[] { 2.5f }, client.ReturnData);

            // Index 0 is null and skipped, since the read below starts at index 1 and takes four
            // tags.
            TagData[] tags = {
                null,
                new TagData(0) { nTableNo = 6, nAddress = 10, nUnit = 3 },
                new TagData(0) { nTableNo = 2, nAddress = 19, nUnit = 1 },
                new TagData(0) { nTableNo = 6, nAddress = 20, nUnit = 5 },
                new TagData(0) { nTableNo = 6, nAddress = 30, nUnit = 7 },
            };
            Assert.Equal(EnumProtocolReturnCode.OK, client.ReadSpecificData(STATION, tags, 1, 4));
            // The reply starts with the count 4 and then a ushort 1; values follow four bytes
            // apart from offset 4, the bit tag's value coming back as the float 1.
            byte[] r = (byte[])client.ReturnData;
            Assert.Equal(4, BytesData.GetUshort(r, 0));
            Assert.Equal(1, BytesData.GetUshort(r, 2));
            Assert.Equal(54321, BytesData.GetUshort(r, 4));
            Assert.Equal(1f, BytesData.GetFloat(r, 8));
            Assert.Equal(0x12345678u, BytesData.GetUint(r, 12));
            Assert.Equal(2.5f, BytesData.GetFloat(r, 16));
        }
    }
}
