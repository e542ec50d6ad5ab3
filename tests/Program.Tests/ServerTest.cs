using System;
using System.Net;
using System.Net.Sockets;
using Belsavel.Core.Initialization;
using Belsavel.Game;
using Server;
using UnityEngine;

/// <summary>
/// A test with a fresh scene and the game-server stand-in running in-process on a free loopback
/// port, the game's server address pointed at it.
/// </summary>
public abstract class ServerTest : IDisposable
{
    protected readonly GameServer _server;

    protected ServerTest()
    {
        Engine.Reset();
        _server = new GameServer(FreePort());
        _server.Start();
        UseServerPort(_server.Port);
    }

    public virtual void Dispose()
    {
        _server.Stop();
        Environment.SetEnvironmentVariable(AppConfig.kServerUrlVariable, null);
    }

    protected AppUserInfoMessage ServerUser
    {
        get { return (AppUserInfoMessage)_server.Player["UserInfo"]; }
    }

    protected static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    protected static void UseServerPort(int port)
    {
        Environment.SetEnvironmentVariable(AppConfig.kServerUrlVariable, "http://127.0.0.1:" + port);
    }
}
