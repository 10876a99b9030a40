/*
 * Tests ObjectManager's resource cache, its activity helpers that accept null, and the order in
 * which Singleton looks for an instance. Host.RegisterResource makes an object loadable at a path,
 * so a test can change what a path returns after a first load and see whether the cache answers
 * instead. Score is an empty Singleton subclass, used to check that a destroyed instance is
 * re-created.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ObjectTests : World
{
    class Score : Singleton<Score> { }

    [Fact]
    public void LoadResourceLoadsANameOnceAndRetriesAFailedLoad()
    {
        Boot();
        Object level = ObjectManager.LoadResource("Prefabs/", "Level");
        Assert.Equal("Level", level.name);
        // The second load returns the cached object even though the path now holds another one.
        Host.RegisterResource("Prefabs/Level", new GameObject("Other"));
        Assert.Same(level, ObjectManager.LoadResource("Prefabs/", "Level"));

        // A failed load returns null and logs, but the next call retries, and succeeds once the
        // path exists.
        Assert.Null(ObjectManager.LoadResource("Prefabs/", "Missing"));
        Assert.Contains("Unable to load resource with the name Missing", Logs);
        Host.RegisterResource("Prefabs/Missing", new GameObject("Missing"));
        Assert.Equal("Missing", ObjectManager.LoadResource("Prefabs/", "Missing").name);
    }

    [Fact]
    public void ClearResourcesDestroysAndEmptiesTheCacheFailedEntriesToo()
    {
        Boot();
        Object level = ObjectManager.LoadResource("Prefabs/", "Level");
        // The failed lookup is cleared along with the real entry: Resource ends up empty, and the
        // loaded object is destroyed by the next frame.
        ObjectManager.LoadResource("Prefabs/", "Missing");
        ObjectManager.ClearResources();
        Assert.Contains("Resources cleared.", Logs);
        Assert.Empty(ObjectManager.Resource);
        Run("wait 1");
        Assert.True(level == null);
    }

    [Fact]
    public void ActiveHelpersAndChildCountTakeNull()
    {
        Boot();
        // Every helper accepts null: the setters do nothing, the getter returns false and the
        // child count is 0.
        ObjectManager.Set_Active(null, true);
        ObjectManager.active_(null, true);
        Assert.False(ObjectManager.active_(null));
        Assert.Equal(0, ObjectManager.GetChildCount(null));

        GameObject parent = new GameObject("Parent"), child = new GameObject("Child");
        child.transform.parent = parent.transform;
        // active_ on the child follows its parent, so it reports activity in the hierarchy rather
        // than the child's own flag.
        ObjectManager.Set_Active(parent, false);
        Assert.False(ObjectManager.active_(child));
        ObjectManager.active_(parent, true);
        Assert.True(ObjectManager.active_(child));
        Assert.Equal(1, ObjectManager.GetChildCount(parent.transform));
    }

    [Fact]
    public void SingletonLooksInTheSceneThenByNameThenForAPrefabThenMakesOne()
    {
        Boot();
        // An instance already in the scene is adopted and renamed with a leading underscore.
        IntParameter inScene = new GameObject("Holder").AddComponent<IntParameter>();
        Assert.Same(inScene, Singleton<IntParameter>.Instance);
        Assert.Equal("_IntParameter", inScene.name);

        // An object with the expected underscore name but no component gives null rather than a
        // new component.
        new GameObject("_FloatParameter");
        Assert.Null(Singleton<FloatParameter>.Instance);

        // The component is added after registration, yet the clone carries its text, because the
        // registered object itself is the prefab; later calls return the same clone.
        GameObject prefab = new GameObject("StringParameter");
        Host.RegisterResource("Prefabs/StringParameter", prefab);
        prefab.AddComponent<StringParameter>().text = "from prefab";
        StringParameter cloned = Singleton<StringParameter>.Instance;
        Assert.Equal("from prefab", cloned.text);
        Assert.Equal("_StringParameter", cloned.name);
        Assert.Same(cloned, Singleton<StringParameter>.Instance);

        // singletonName drives both the prefab lookup and the created object's name; with no
        // prefab to load, it logs and builds a new object.
        Singleton<BoolParameter>.singletonName = "Flags";
        BoolParameter made = Singleton<BoolParameter>.Instance;
        Assert.Same(made, Find("_Flags").GetComponent<BoolParameter>());
        Assert.Contains("Unable to load resource with the name Flags", Logs);

        Score score = Singleton<Score>.Instance;
        Object.Destroy(score.gameObject);
        Run("wait 1");
        Assert.NotNull(Singleton<Score>.Instance);
        // After Application.Quit, a destroyed singleton is not rebuilt: Instance gives null and an
        // error is logged.
        Application.Quit();
        Run("wait 1");
        Assert.Null(Singleton<ControlsBase>.Instance);
        ExpectError("Singleton '_ControlsManager' has already been destroyed");
    }
}
