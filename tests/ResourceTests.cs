using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

    static string Load(string category, string name)
    {
        bool done = false;
        string text = null;
        Data.Load(category, name, typeof(TextAsset), (id, resource) => { done = true; text = resource is TextAsset ? ((TextAsset)resource).text : null; }, "load");
        TestHelpers.StepUntil(() => done);
        return text;
    }

    [Fact]
    public void AResourceLoadsFromResourcesOrFromABundleWhoseListIsSavedAndLoaded()
    {
        using (TestResources resources = new TestResources(SaveFolder))
        {
            resources.Write("Walls/Brick.txt", "brick from resources");
            resources.Write("Paper.txt", "paper from resources");
            string bundle = Path.Combine(SaveFolder, "walls.bundle");
            File.WriteAllText(bundle, "{\"Walls_Paper\": \"paper from the bundle\"}");
            NewManagers();
            Assert.Equal("brick from resources", Load("Walls", "Brick"));
            Assert.Equal("paper from resources", Load("", "Paper"));

            Assert.True(ResourcesManager.Instance.Add("Walls_Paper", new Uri(bundle).AbsoluteUri, 2));
            Assert.False(ResourcesManager.Instance.Add("Walls_Paper", "file:///nowhere.bundle", 2));
            Singleton<SaveGameManager>.Instance.SaveAllSaveGame();

            Engine.Reset();
            Engine.PersistentDataPath = SaveFolder;
            NewManagers();
            Assert.Equal("paper from the bundle", Load("Walls", "Paper"));
            Assert.True(ResourcesManager.Instance.Add("Walls_Paper", "file:///nowhere.bundle", 3));
            Assert.Null(Load("Walls", "Paper"));
        }
    }

    static Transform[] Copies(string name)
    {
        Transform pool = PoolManager.Instance.transform;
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
            scene.AddComponent<PoolManagerInfo>().m_ObjectPoolInfo = new List<PoolManagerInfo.PoolInfo>
            {
                new PoolManagerInfo.PoolInfo { m_PrefabFolder = "Pools", m_PrefabName = "Crate", m_Nb = 3 },
                new PoolManagerInfo.PoolInfo { m_PrefabFolder = "Pools", m_PrefabName = "Lamp", m_Nb = 2, m_Persistent = true },
            };
            Engine.Step();
            Assert.Equal(3, Copies("Crate").Length);
            Assert.Equal(2, Copies("Lamp").Length);
            Assert.All(Copies("Crate").Concat(Copies("Lamp")), t => Assert.False(t.gameObject.activeSelf));

            UnityEngine.Object.Destroy(scene);
            Engine.Step();
            Assert.Empty(Copies("Crate"));
            Assert.Equal(2, Copies("Lamp").Length);
        }
    }
}
