using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Belsavel.Core.GameContext;
using Belsavel.Core.Initialization;
using Belsavel.CellBoard;
using Belsavel.Game;
using Belsavel.Game.OrderBoard;
using Belsavel.GameModes;
using Server;
using UnityEngine;
using Xunit;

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

    protected BoardMessage ServerBoard
    {
        get { return (BoardMessage)_server.Player["Board"]; }
    }

    protected static T View<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>What the game does at start: set its loader; the controller runs it on its first frame.</summary>
    protected static void LoadGameData()
    {
        GameContextModelLoaderFactory.SetGameContextModelLoader(new AppGameContextModelLoader());
        Assert.NotNull(GameContextController.Instance);
        Engine.Step(0.1f);
    }

    /// <summary>What the action writes to standard output.</summary>
    internal static string CaptureLog(Action action)
    {
        TextWriter original = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(original); }
        return log.ToString();
    }

    protected static void StepUntil(Func<bool> done)
    {
        for (int i = 0; i < 100 && !done(); i++)
        {
            Engine.Step(0.1f);
        }
        Assert.True(done());
    }

    /// <summary>The start scene's objects, as the example host makes them, then frames until the HUD shows.</summary>
    protected static HUDView Start()
    {
        StartObjects();
        StepUntil(() => GameObject.Find("HUDView") != null);
        Engine.Step(0.1f);
        return GameObject.Find("HUDView").GetComponent<HUDView>();
    }

    private static void StartObjects()
    {
        var codex = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("PackedSpriteCodex"));
        codex.name = "PackedSpriteCodex";
        new GameObject("AppInit").AddComponent<AppInit>();
        var preloader = new GameObject("FeaturePreloader").AddComponent<FeaturePreloader>();
        new GameObject("ApplicationController").AddComponent<ApplicationController>().featurePreloader = preloader;
    }

    /// <summary>The start scene as the example host makes it, until the board is in play.</summary>
    protected static void StartScene()
    {
        StartObjects();
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        new GameObject("FastSimulationManager").AddComponent<FastSimulationManager>();
        new GameObject("BakerManager").AddComponent<BakerManager>();
        new GameObject("OrderBoardManager").AddComponent<OrderBoardManager>();
        new GameObject("Board").AddComponent<BoardManager>();
        StepUntil(() => GameObject.Find("HUDView") != null && GameMode.IsActive<LocalBoardMode>());
    }

    /// <summary>The text of the label at path ("View/Child/Label"); null while it is hidden.</summary>
    protected static string Text(string path)
    {
        Transform label = GameObject.Find(path.Split('/')[0]).transform.Find(path.Substring(path.IndexOf('/') + 1));
        return label.gameObject.activeInHierarchy ? label.GetComponent<Belsavel.UI.FontController>().text : null;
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
