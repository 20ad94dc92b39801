/*
 * Sends requests through ServerRequestManager to a GameServer on a local port and checks what the
 * callback receives. The cases are byte arrays returned in place, replies in binary or plain mode,
 * retries when no server answers or when the error id is above RetryId, and replies that fail to
 * decode. Send runs frames until the callback fires and then one second more, so the calls count
 * would also catch a second callback.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class ServerRequestTests : GameTest
{
    const int RetryId = 1000000;

    /// <summary>
    /// Opens a listener on port 0 to learn a free port, then closes it, so nothing listens there
    /// unless a GameServer is started on it.
    /// </summary>
    static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>Sends one request through the game's manager and runs frames until its callback.</summary>
    static (int result, Dictionary<string, object> data, int calls) Send(int port, object request, bool binaryMode = true)
    {
        int result = 0, calls = 0;
        Dictionary<string, object> data = null;
        ServerRequestManager.Instance.SendRequest("echo", request, "127.0.0.1:" + port, (code, reply) => { result = code; data = reply; calls++; }, binaryMode);
        TestHelpers.StepUntil(() => calls > 0);
        Wait(1);
        return (result, data, calls);
    }

    [Fact]
    public void ByteArraysGoThroughTheServerAndComeBackInPlace()
    {
        // One array sits at the top level and the other in a dictionary inside a list; each must
        // come back at the same path.
        byte[] photo = { 0, 1, 2, 250, 255 }, voice = { 9, 8, 7 };
        Dictionary<string, object> request = new Dictionary<string, object>
        {
            { "name", "Ann" },
            { "binary_part", photo },
            { "items", new List<object> { new Dictionary<string, object> { { "binary_part", voice } } } },
        };
        using (GameServer server = new GameServer(FreePort()))
        {
            var (result, data, calls) = Send(server.Port, request);
            Assert.Equal(ServerRequestManager.SUCCESS, result);
            Assert.Equal(1, calls);
            Assert.Equal("Ann", data["name"]);
            Assert.Equal(photo, (byte[])data["binary_part"]);
            Assert.Equal(voice, (byte[])((Dictionary<string, object>)((List<object>)data["items"])[0])["binary_part"]);
            Assert.Equal(1, server.RequestCount);
        }
    }

    [Fact]
    public void PlainDataComesBackInTheLayoutOfTheClientsModeAsItsServerIsStarted()
    {
        Dictionary<string, object> request = new Dictionary<string, object> { { "name", "Ann" } };
        // Each pass starts the server with its flag opposite to the client's binaryMode, and the
        // name must still arrive.
        foreach (bool binaryMode in new[] { true, false })
            using (GameServer server = new GameServer(FreePort(), !binaryMode))
            {
                var (result, data, calls) = Send(server.Port, request, binaryMode);
                Assert.Equal(ServerRequestManager.SUCCESS, result);
                Assert.Equal("Ann", data["name"]);
            }

        // A hashtable with an empty entry and a dictionary of numbers are sent whole.
        using (GameServer server = new GameServer(FreePort()))
        {
            Dictionary<string, object> data = Send(server.Port, new Hashtable { { "name", "Ann" }, { "note", null } }).data;
            Assert.Equal("Ann", data["name"]);
            Assert.Null(data["note"]);
            // The int 30 comes back as the long 30L.
            Assert.Equal(30L, Send(server.Port, new Dictionary<string, int> { { "age", 30 } }).data["age"]);
        }
    }

    [Fact]
    public void WithNoServerTheCallbackGetsNoNetAccessAfterTheSetTries()
    {
        // With 3 tries and nothing listening, exactly one callback arrives, with ERROR and
        // CLT_ERROR_NO_NET_ACCESS.
        ServerRequestManager.Instance.m_MaximumTryCount = 3;
        var (result, data, calls) = Send(FreePort(), new Dictionary<string, object> { { "a", 1 } });
        Assert.Equal(ServerRequestManager.ERROR, result);
        Assert.Equal(1, calls);
        Assert.Equal((int)ServerRequestManager.CLT_ERROR_NO_NET_ACCESS, data[ServerRequestManager.KEY_ERROR_ID].ResultToInt());
    }

    [Fact]
    public void AnErrorIdAboveTheRetryIdIsTriedAgainAndOneAtItIsDelivered()
    {
        using (GameServer server = new GameServer(FreePort(), true))
        {
            // An error id of RetryId + 1 is retried on every try, so the server sees
            // m_MaximumTryCount requests. The single callback gets ERROR with RetryId.
            var (result, data, calls) = Send(server.Port, new Dictionary<string, object> { { "error_id", RetryId + 1 } }, false);
            Assert.Equal(ServerRequestManager.ERROR, result);
            Assert.Equal(1, calls);
            Assert.Equal(RetryId, data[ServerRequestManager.KEY_ERROR_ID].ResultToInt());
            Assert.Equal(ServerRequestManager.Instance.m_MaximumTryCount, server.RequestCount);

            (result, data, calls) = Send(server.Port, new Dictionary<string, object> { { "error_id", RetryId } }, false);
            Assert.Equal(ServerRequestManager.SUCCESS, result);
            Assert.Equal(RetryId, data[ServerRequestManager.KEY_ERROR_ID].ResultToInt());
            Assert.Equal(ServerRequestManager.Instance.m_MaximumTryCount + 1, server.RequestCount);

            // A reply that fails to decode is tried again, then reported to the callback.
            (result, data, calls) = Send(server.Port, new Dictionary<string, object> { { "error_id", "none" } }, false);
            Assert.Equal(ServerRequestManager.ERROR, result);
            Assert.Equal(1, calls);
            Assert.Equal((int)ServerRequestManager.CLT_ERROR_JSONDECODE_ERROR, data[ServerRequestManager.KEY_ERROR_ID].ResultToInt());
            // The count sums m_MaximumTryCount, then 1, then m_MaximumTryCount again; with 3 tries
            // that is 3 + 1 + 3 = 7.
            Assert.Equal(2 * ServerRequestManager.Instance.m_MaximumTryCount + 1, server.RequestCount);
        }
    }
}
