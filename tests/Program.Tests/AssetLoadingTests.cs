/*
 * Checks the game's asset loading against a stepped engine: prefabs with a cube fallback, the
 * prefab pool and its limit, materials, sprites on images, renderers and buttons, and a sprite
 * download that fails. It also covers a PNG frame sequence, the asset cache's unload time and
 * coroutine completion reports. Each test begins from Engine.Reset and moves simulated time
 * forward with Engine.Step, mostly through StepUntil, so that loads finish inside the test body.
 * The shared Engine collection keeps these tests from running alongside other classes that use the
 * same engine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[Collection("Engine")]
public class AssetLoadingTests
{
    /// <summary>
    /// xunit builds a new instance for every test, so each test starts from Engine.Reset rather
    /// than from what the previous test left behind.
    /// </summary>
    public AssetLoadingTests()
    {
        Engine.Reset();
    }

    /// <summary>
    /// Polls done between 0.1 s steps, at most 100 of them (10 s of simulated time), then asserts
    /// it once more. A load that never completes therefore fails here instead of as a null
    /// reference in later asserts.
    /// </summary>
    private static void StepUntil(Func<bool> done)
    {
        for (int i = 0; i < 100 && !done(); i++)
        {
            Engine.Step(0.1f);
        }
        Assert.True(done());
    }

    /// <summary>
    /// Returns the Image added to a new named object that carries a RectTransform.
    /// </summary>
    private static Image CreateImage(string name)
    {
        return new GameObject(name, typeof(RectTransform)).AddComponent<Image>();
    }

    /// <summary>The scene object that the start scene holds, found by its name.</summary>
    private static void CreatePackedSpriteCodex()
    {
        // The copy is renamed because Unity gives a copy a "(Clone)" suffix, and the codex is
        // found by its plain name.
        Object.Instantiate(Resources.Load<GameObject>("PackedSpriteCodex")).name = "PackedSpriteCodex";
    }

    [Fact]
    public void J15_PrefabLoaderPutsPrefabOnObjectOrFallbackCube()
    {
        GameObject holder = new GameObject("Holder");
        GameObject otherHolder = new GameObject("OtherHolder");
        GameObject loaded = null;
        GameObject fallback = null;

        // One existing prefab and one unknown name: the unknown one is expected to come back as a
        // fallback object rather than never calling back.
        PrefabLoader.InstantiateOnObject(holder, "LoadingSpinner", o => loaded = o);
        PrefabLoader.InstantiateOnObject(otherHolder, "NoSuchPrefab", o => fallback = o);
        // Both callbacks must have run before the extra step and the checks below.
        StepUntil(() => loaded != null && fallback != null);
        Engine.Step(0.1f);

        // Each result is parented under the object it was loaded on.
        Assert.Same(holder.transform, loaded.transform.parent);
        Assert.NotNull(loaded.GetComponent<Image>());
        Assert.Same(otherHolder.transform, fallback.transform.parent);
        // The fallback carries a cube's MeshRenderer but no BoxCollider.
        Assert.NotNull(fallback.GetComponent<MeshRenderer>());
        Assert.Null(fallback.GetComponent<BoxCollider>());
    }

    [Fact]
    public void J15_PooledPrefabsAreReusedUpToTheLimit()
    {
        var results = new List<(int index, bool added)>();
        // Asks for 3 copies with 2 as the last argument: indexes 0 and 1 report true and index 2
        // reports false. The results are sorted by index before the comparison, so the order in
        // which the callbacks arrive does not matter.
        PrefabPooler.PoolPrefabBatched("LoadingSpinner", 3, (i, added) => results.Add((i, added)), 2);
        StepUntil(() => results.Count == 3);
        Assert.Equal(new[] { (0, true), (1, true), (2, false) }, results.OrderBy(r => r.index));

        GameObject holder = new GameObject("Holder");
        GameObject reused = null;
        // With a copy waiting in the pool, the loader returns no request (null) and calls back at
        // once, so reused is set without any step.
        PrefabLoadRequest request = PrefabLoader.InstantiateOnObject(holder, "LoadingSpinner", o => reused = o);
        Assert.Null(request);
        Assert.True(reused.activeInHierarchy);
        Assert.Same(holder.transform, reused.transform.parent);

        // The other stored object is destroyed while in the pool: it is skipped, not handed out.
        Object.Destroy(ObjectPool.Instance.transform.GetChild(0).gameObject);
        // The step carries out the destruction before the pool is asked by name.
        Engine.Step(0.1f);
        Assert.Null(ObjectPool.Instance.InstantiateObject("LoadingSpinner"));
    }

    [Fact]
    public void J15_MaterialLoaderKeepsPlaceholderWhenMaterialIsMissing()
    {
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        MeshRenderer meshRenderer = cube.GetComponent<MeshRenderer>();
        // missing stays null on failure, so this separate flag is what shows that the callback
        // ran.
        bool missingDone = false;
        Material missing = null;
        Material found = null;

        MaterialLoader.LoadMaterialOnObjectWithRenderer(cube, "no_such_material", meshRenderer, m => { missing = m; missingDone = true; });
        MaterialLoader.LoadMaterialOnObject(cube, "default_material", m => found = m);
        StepUntil(() => missingDone && found != null);

        // The failed load reports null through its callback.
        Assert.Null(missing);
        Assert.Equal("default_material", meshRenderer.material.name);
        Assert.Equal("default_material", found.name);
    }

    [Fact]
    public void J16_AsyncLoadSpritePutsSpritesOnImageRendererAndButton()
    {
        // Created before any sprite load starts, so it is already in the scene while the loads
        // run.
        CreatePackedSpriteCodex();
        Image image = CreateImage("Icon");
        Image packedImage = CreateImage("PackedIcon");
        SpriteRenderer spriteRenderer = new GameObject("BoardIcon").AddComponent<SpriteRenderer>();
        Button button = new GameObject("Button", typeof(RectTransform)).AddComponent<Button>();
        // null means the callback has not run yet; true or false is the result it reported.
        bool? imageLoaded = null;
        bool? packedLoaded = null;
        bool? rendererLoaded = null;

        image.AsyncLoadSprite("icon_timer_small.png", ok => imageLoaded = ok);
        packedImage.AsyncLoadSprite("icon_servings.png", ok => packedLoaded = ok);
        spriteRenderer.AsyncLoadSprite("icon_timer_small.png", ok => rendererLoaded = ok);
        // The three names go, in order, to the button's Image sprite, its pressedSprite and its
        // disabledSprite, as the asserts below check.
        button.AsyncLoadSprites("icon_timer_small.png", "icon_servings.png", "icon_timer_small.png");
        // packedLoaded is not waited on: it is expected to be set by the time these three are
        // done.
        StepUntil(() => imageLoaded != null && rendererLoaded != null && button.spriteState.disabledSprite != null);

        Assert.True(packedLoaded);
        Assert.Equal("icon_servings", packedImage.sprite.name);
        Assert.True(imageLoaded);
        Assert.True(image.enabled);
        Assert.Equal(4f, image.sprite.rect.width);
        Assert.Equal("icon_timer_small", image.sprite.name);
        Assert.True(rendererLoaded);
        Assert.Equal("icon_timer_small", spriteRenderer.sprite.name);
        Assert.Equal("icon_timer_small", button.GetComponent<Image>().sprite.name);
        Assert.Equal("icon_servings", button.spriteState.pressedSprite.name);
        Assert.Equal("icon_timer_small", button.spriteState.disabledSprite.name);
    }

    [Fact]
    public void J16_SpriteFromUrlFailsOnAnOfflineDevice()
    {
        Image image = CreateImage("Avatar");
        bool? loaded = null;

        image.AsyncLoadSpriteFromURL("https://example.invalid/avatar.png", ok => loaded = ok);
        StepUntil(() => loaded != null);

        // A failed download reports false and leaves the Image without a sprite.
        Assert.False(loaded);
        Assert.Null(image.sprite);
    }

    [Fact]
    public void J17_PngSequencePlaysFramesInOrderAndLoops()
    {
        Image image = CreateImage("Sequence");
        PngSequence sequence = image.gameObject.AddComponent<PngSequence>();

        // With two frame names and 0.15 s steps, each step is expected to show the next frame,
        // starting at the first and wrapping back after the last.
        sequence.Initialize(10f, new List<string> { "icon_servings.png", "icon_timer_small.png" }, image);
        // Before any step the Image is hidden; it is enabled once a frame has been shown.
        Assert.False(image.enabled);

        var shown = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            Engine.Step(0.15f);
            shown.Add(image.sprite.name);
        }

        Assert.True(image.enabled);
        Assert.Equal(new[] { "icon_servings", "icon_timer_small", "icon_servings" }, shown);
    }

    [Fact]
    public void CachedAssetIsKeptUntilUnusedForTheUnloadTime()
    {
        // With a 1 s unload time, a second load right away returns the very same request object
        // from the cache.
        AssetManager.Instance.assetCacheUnloadTime = 1f;
        AssetLoadRequest first = AssetManager.Instance.LoadAsset("icon_servings.png", false);
        Assert.Same(first, AssetManager.Instance.LoadAsset("icon_servings.png", false));

        // Four steps of 0.6 s give 2.4 s without a load of this asset, past the 1 s limit, so the
        // next load makes a new request.
        for (int i = 0; i < 4; i++)
        {
            Engine.Step(0.6f);
        }

        Assert.NotSame(first, AssetManager.Instance.LoadAsset("icon_servings.png", false));
    }

    [Fact]
    public void CoroutineHelperReportsNaturalFinishAndStopOnce()
    {
        var finished = new List<bool>();
        CoroutineHelper running = CoroutineHelper.StartCoroutine(WaitFrames(2));
        // Subscribing after the start still hears the end, because neither coroutine can finish
        // before the first step.
        running.CoroutineFinished += finished.Add;
        CoroutineHelper stopped = CoroutineHelper.StartCoroutine(WaitFrames(5));
        stopped.CoroutineFinished += finished.Add;

        stopped.Stop();
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        running.Stop();
        stopped.Stop();

        // Exactly one true and then one false: the Stop calls made after the two steps add no
        // further entry.
        Assert.Equal(new[] { true, false }, finished);
    }

    /// <summary>
    /// Yields null frames times and then ends; with 0 it ends without yielding.
    /// </summary>
    private static IEnumerator WaitFrames(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            yield return null;
        }
    }
}
