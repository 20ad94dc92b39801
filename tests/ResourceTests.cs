/*
 * Exercises loading through ResourcesManager and Data.Load. Plain files are written into the test
 * resources, and bundles are registered by key, URL and version, with that list kept in the save.
 * Bundles closed by force are read afresh, a slow HTTP bundle is served from a local listener, and
 * the pools are filled from PoolManagerInfo. NewManagers builds a fresh SaveGameManager and
 * ResourcesManager and runs one frame. Load runs frames until its callback and returns the text,
 * or null when the resource is not a TextAsset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class ResourceTests : GameTest
{
    static void NewManagers()
    {
        GameObject go = new GameObject("Managers");
        go.AddComponent<SaveGameManager>();
        go.AddComponent<ResourcesManager>();
        Engine.Step();
    }

    static string Load(string category, string name, bool forceClose = false)
    {
        bool done = false;
        string text = null;
        // A missing or non-text resource becomes null, which is what the broken-bundle case
        // asserts.
        Data.Load(category, name, typeof(TextAsset), (id, resource) => { done = true; text = resource is TextAsset ? ((TextAsset)resource).text : null; }, "load", forceClose);
        TestHelpers.StepUntil(() => done);
        Engine.Step();
        return text;
    }

    [Fact]
    public void AResourceLoadsFromResourcesOrFromABundleWhoseListIsSavedAndLoaded()
    {
        using (TestResources resources = new TestResources(SaveFolder))
        {
            // Category and name form the path, as in Walls/Brick; an empty category reads Paper at
            // the root.
            resources.Write("Walls/Brick.txt", "brick from resources");
            resources.Write("Paper.txt", "paper from resources");
            string bundle = Path.Combine(SaveFolder, "walls.bundle");
            File.WriteAllText(bundle, "{\"Walls_Paper\": \"paper from the bundle\"}");
            NewManagers();
            Assert.Equal("brick from resources", Load("Walls", "Brick"));
            Assert.Equal("paper from resources", Load("", "Paper"));

            // Add accepts a new key but rejects the same key at the same version 2 with another
            // URL.
            Assert.True(ResourcesManager.Instance.Add("Walls_Paper", new Uri(bundle).AbsoluteUri, 2));
            Assert.False(ResourcesManager.Instance.Add("Walls_Paper", "file:///nowhere.bundle", 2));
            Singleton<SaveGameManager>.Instance.SaveAllSaveGame();

            ClearScene();
            NewManagers();
            // The saved list maps the key Walls_Paper, built from category and name, to
            // walls.bundle.
            Assert.Equal("paper from the bundle", Load("Walls", "Paper"));
            // Version 3 replaces the entry with a file that does not exist, so the next load
            // yields null.
            Assert.True(ResourcesManager.Instance.Add("Walls_Paper", "file:///nowhere.bundle", 3));
            Assert.Null(Load("Walls", "Paper"));

            // A bundle closed by force, after a load or a preload, is read afresh by the next load.
            string doorsFile = Path.Combine(SaveFolder, "doors.bundle"), doors = new Uri(doorsFile).AbsoluteUri;
            File.WriteAllText(doorsFile, "{\"Doors_Oak\": \"one\"}");
            ResourcesManager.Instance.Add("Doors_Oak", doors, 1);
            Assert.Equal("one", Load("Doors", "Oak", true));
            File.WriteAllText(doorsFile, "{\"Doors_Oak\": \"two\"}");
            bool preloaded = false;
            // The preload callback's success flag ends the wait.
            ResourcesManager.Instance.PreLoadBundle(doors, 1, (bundleName, success) => preloaded = success);
            TestHelpers.StepUntil(() => preloaded);
            Assert.Equal("two", Load("Doors", "Oak", true));
            File.WriteAllText(doorsFile, "{\"Doors_Oak\": \"three\"}");
            Assert.Equal("three", Load("Doors", "Oak"));
        }
    }

    [Fact]
    public void ABundleThatTakesLongerThanItsOpenTimeStaysOpenUntilItsLoadEnds()
    {
        // Port 0 takes a free loopback port; the server task reads the request and holds its reply
        // until answer is set.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        ManualResetEventSlim answer = new ManualResetEventSlim();
        Task server = Task.Run(() =>
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                client.GetStream().Read(new byte[4096], 0, 4096);
                answer.Wait();
                // A Content-Length of 25 matches the byte count of the JSON body.
                byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 25\r\nConnection: close\r\n\r\n{\"Doors_Oak\": \"slow oak\"}");
                client.GetStream().Write(reply, 0, reply.Length);
            }
        });
        NewManagers();
        ResourcesManager.Instance.Add("Doors_Oak", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/doors", 1);
        string text = null;
        Data.Load("Doors", "Oak", typeof(TextAsset), (id, resource) => text = ((TextAsset)resource).text, "load");
        // The reply is held back for 12 s, yet the load must finish with the text and no logged
        // error.
        Wait(12);
        answer.Set();
        TestHelpers.StepUntil(() => text != null);
        Wait(1);
        Assert.Equal("slow oak", text);
        Assert.Equal(0, Engine.ErrorCount);
        server.Wait();
        listener.Stop();
    }

    static Transform[] Copies(string name)
    {
        Transform pool = PoolManager.Instance.transform;
        // Pooled copies are children of the PoolManager, named with Unity's (Clone) suffix.
        return Enumerable.Range(0, pool.childCount).Select(pool.GetChild).Where(t => t.name == name + "(Clone)").ToArray();
    }

    [Fact]
    public void PoolsFillWithInactiveCopiesAndOnlyTheSceneOnesGoWithTheirScene()
    {
        using (TestResources resources = new TestResources(SaveFolder))
        {
            resources.Write("Pools/Crate.json", "{\"name\": \"Crate\"}");
            resources.Write("Pools/Lamp.json", "{\"name\": \"Lamp\"}");
            GameObject scene = new GameObject("Scene");
            // Crate gets 3 copies, and Lamp gets 2 marked m_Persistent; all start inactive.
            scene.AddComponent<PoolManagerInfo>().m_ObjectPoolInfo = new List<PoolManagerInfo.PoolInfo>
            {
                new PoolManagerInfo.PoolInfo { m_PrefabFolder = "Pools", m_PrefabName = "Crate", m_Nb = 3 },
                new PoolManagerInfo.PoolInfo { m_PrefabFolder = "Pools", m_PrefabName = "Lamp", m_Nb = 2, m_Persistent = true },
            };
            Engine.Step();
            Assert.Equal(3, Copies("Crate").Length);
            Assert.Equal(2, Copies("Lamp").Length);
            Assert.All(Copies("Crate").Concat(Copies("Lamp")), t => Assert.False(t.gameObject.activeSelf));

            // Once the scene object is destroyed and a frame runs, only the persistent Lamp copies
            // remain.
            UnityEngine.Object.Destroy(scene);
            Engine.Step();
            Assert.Empty(Copies("Crate"));
            Assert.Equal(2, Copies("Lamp").Length);
        }
    }
}
