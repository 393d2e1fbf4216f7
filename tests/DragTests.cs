/*
 * Drives drags between board spots through TestGame's scripted commands. The tests cover merging
 * two hatched cats of one level, moving, swapping or recycling by what lies under the drop,
 * highlighting matching cats during a drag, and refusing hidden spots. Listener<T> wraps a lambda
 * as an MMEventListener<T> so tests can count or record events.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DragTests
{
    [Fact]
    public void TwoHatchedCatsOfOneLevelMergeIntoTheNextLevel()
    {
        TestGame.New();
        var unlocked = new List<int>();
        var listener = new Listener<MMUnlockCatEvent>(x => unlocked.Add(x.newLevel));
        // The first quick buy is free and lands on Spot1; the gold added next pays for the second,
        // which arrives as an egg on Spot2 and must hatch before it can merge.
        TestGame.Do("click QuickBuyButton");
        GoldController.Instance.AddGold(100);
        TestGame.Do("click QuickBuyButton");
        var egg = TestGame.CatOn("Spot2");
        Assert.True(egg.isEgg);
        // The #2 suffix picks the second cat clone, the egg on Spot2.
        TestGame.Do("click Cat(Clone)#2/UnlockButton");
        Assert.False(egg.isEgg);

        // Dropping Spot2's cat on Spot1's level-1 cat merges them: Spot1 ends at level 2, Spot2
        // empties and the dragged cat goes back to the pool.
        TestGame.Do("drag Spot2 Spot1");

        Assert.Equal(2, TestGame.CatOn("Spot1").GetLevel());
        Assert.Null(TestGame.CatOn("Spot2"));
        Assert.False(egg.gameObject.activeSelf);
        Assert.True(TestGame.Find("FusionPopup").activeSelf);
        Assert.Equal("Lv.2", TestGame.Find<UnityEngine.UI.Text>("FusionPopup/InfoPanel/Level").text);
        // The unlock event carried newLevel 2 exactly once, and SaveData's highest level rose with
        // it.
        Assert.Equal(new[] { 2 }, unlocked);
        Assert.Equal(2, SaveData.HighestCatUnlock());
        Assert.True(TutorialManager.Instance.isFinish(TutorialManager.FIRST_MERGE));
        Assert.Equal("2", TestGame.Find<TMPro.TextMeshPro>("Spot1/Number").text);
        // The constructor registered the listener globally, so it is removed here to keep later
        // tests from hearing it.
        MMEventManager.RemoveListener(listener);
    }

    [Fact]
    public void ADroppedCatMovesSwapsOrIsRecycledByWhatIsUnderIt()
    {
        TestGame.New();
        // Onto an empty spot: it moves there.
        var cat = TestGame.PlaceCat("Spot1", 1);
        TestGame.Do("drag Spot1 Spot5");
        Assert.Same(cat, TestGame.CatOn("Spot5"));
        Assert.Null(TestGame.CatOn("Spot1"));
        // Onto nothing: it goes back to its spot.
        TestGame.Do("drag Spot5 Room");
        Assert.Same(cat, TestGame.CatOn("Spot5"));
        // Onto an egg of its level, a cat of another level or a top-level cat: they swap.
        var egg = TestGame.PlaceCat("Spot6", 1, egg: true);
        TestGame.Do("drag Spot5 Spot6");
        Assert.Same(cat, TestGame.CatOn("Spot6"));
        Assert.Same(egg, TestGame.CatOn("Spot5"));
        var other = TestGame.PlaceCat("Spot7", 2);
        TestGame.Do("drag Spot6 Spot7");
        Assert.Same(cat, TestGame.CatOn("Spot7"));
        Assert.Same(other, TestGame.CatOn("Spot6"));
        var top = TestGame.PlaceCat("Spot8", 12);
        var top2 = TestGame.PlaceCat("Spot9", 12);
        // Two level-12 cats swap instead of merging, and FIRST_MERGE left unfinished shows that
        // none of the three swaps counted as a merge.
        TestGame.Do("drag Spot8 Spot9");
        Assert.Same(top, TestGame.CatOn("Spot9"));
        Assert.Same(top2, TestGame.CatOn("Spot8"));
        Assert.False(TutorialManager.Instance.isFinish(TutorialManager.FIRST_MERGE));
        // Into the bin: it goes back to the pool.
        TestGame.Do("drag Spot7 Recycle");
        Assert.Null(TestGame.CatOn("Spot7"));
        Assert.False(cat.gameObject.activeSelf);
        // A recycled cat is also reparented under the pooling system's transform.
        Assert.Same(PoolingSystem.Instance.transform, cat.transform.parent);
    }

    [Fact]
    public void DraggingACatHighlightsTheHatchedCatsOfItsLevel()
    {
        TestGame.New();
        var cat = TestGame.PlaceCat("Spot1", 1);
        var same = TestGame.PlaceCat("Spot2", 1);
        var egg = TestGame.PlaceCat("Spot3", 1, egg: true);
        var other = TestGame.PlaceCat("Spot4", 2);
        // SendMessage calls the mouse handler by name to start a drag without input; only the
        // hatched cat of the same level lights up, not the egg of that level or the level-2 cat.
        cat.SendMessage("OnMouseDown");
        Assert.True(same.GetComponent<CatGraphic>().highlight.activeSelf);
        Assert.False(egg.GetComponent<CatGraphic>().highlight.activeSelf);
        Assert.False(other.GetComponent<CatGraphic>().highlight.activeSelf);
        // Releasing the drag clears the highlight again.
        cat.SendMessage("OnMouseUp");
        Assert.False(same.GetComponent<CatGraphic>().highlight.activeSelf);
    }

    [Fact]
    public void ACatDroppedWhereAHiddenSpotIsGoesBack()
    {
        TestGame.New();
        var cat = TestGame.PlaceCat("FishingSpot1", 1);
        // FishingSpot3 is inactive at the start, so the drop is refused and the cat returns to
        // FishingSpot1.
        TestGame.Do("drag FishingSpot1 FishingSpot3");
        Assert.Same(cat, TestGame.CatOn("FishingSpot1"));
        Assert.Null(TestGame.CatOn("FishingSpot3"));
        Assert.False(TestGame.Find("FishingSpot3").activeSelf);
    }
}

/// <summary>
/// Hears one kind of event for a test.
/// </summary>
public class Listener<T> : MMEventListener<T>
{
    /// <summary>
    /// Runs once for each event delivered to this listener.
    /// </summary>
    private readonly System.Action<T> heard;

    public Listener(System.Action<T> heard)
    {
        this.heard = heard;
        // Because the constructor registers it, a Listener hears events as soon as it exists, and
        // tests remove it themselves when done.
        MMEventManager.AddListener(this);
    }

    public void OnMMEvent(T eventType)
    {
        heard(eventType);
    }
}
