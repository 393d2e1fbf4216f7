/*
 * Checks what popups show. The reward popup gets one row per reward and brings in a new feature
 * when closed; the info popup pages between unlocked and locked cats; the settings buttons flip
 * the saved mute flags, SoundManager and their own sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopupTests
{
    /// <summary>
    /// Reads a reward row's amount label by its path under RewardPopup.
    /// </summary>
    static string Amount(string row)
    {
        return TestGame.Find<Text>("RewardPopup/" + row + "/AmountPanel/Amount").text;
    }

    [Fact]
    public void TheRewardPopupShowsEachRewardsRowAndClosingItBringsInTheFeature()
    {
        TestGame.New();
        var popup = TestGame.Find<RewardPopup>("RewardPopup");
        popup.gameObject.SetActive(true);
        // Each RewardData turns on its own row: gold 1500 reads + 1.5K and one fishing spot + 1,
        // rows without a reward stay hidden, and 2 is shown as the level.
        popup.SetReward(new List<RewardData> { new RewardData(RewardItem.Gold, 1500), new RewardData(RewardItem.FishingSpot, 1) }, 2);
        Assert.Equal("+ 1.5K", Amount("GoldReward"));
        Assert.True(popup.fishingSpotReward.activeSelf);
        Assert.Equal("+ 1", Amount("FishingSpotReward"));
        Assert.False(popup.gemReward.activeSelf || popup.normalSpotReward.activeSelf);
        Assert.Equal("2", popup.levelText.text);

        // A second call with only gold hides the fishing-spot row again, so rows are reset on each
        // call.
        popup.SetReward(new List<RewardData> { new RewardData(RewardItem.Gold, 10) }, 2);
        Assert.False(popup.fishingSpotReward.activeSelf);

        // Closing after the level-2 reward announces SHOP and keeps its button disabled for about
        // two seconds, until the feature popup closes.
        TestGame.Do("click RewardPopup/CloseButton");
        Assert.Equal("SHOP", TestGame.Find<Text>("FeatureName").text);
        Assert.False(TestGame.Find<Button>("ShopButton").interactable);
        TestGame.Do("wait 2.1");
        Assert.True(TestGame.Find<Button>("ShopButton").interactable);
        Assert.False(TestGame.Find("FeaturePopup").activeSelf);
    }

    [Fact]
    public void TheInfoPopupBrowsesCatsAndHidesTheLockedOnes()
    {
        TestGame.New();
        // Cat 1 is unlocked and named; the next cat, level 2, is locked, so its name reads WHO?
        // and the lock shows.
        TestGame.Do("click ShopButton", "click ShopItem(Clone)#1/InfoButton");
        Assert.True(TestGame.Find("InfoPopup").activeSelf);
        Assert.Equal("Mittens", TestGame.Find<Text>("InfoPopup/Name").text);
        TestGame.Do("click InfoPopup/NextButton");
        Assert.Equal("WHO?", TestGame.Find<Text>("InfoPopup/Name").text);
        Assert.Equal("2", TestGame.Find<Text>("InfoPopup/Level").text);
        Assert.True(TestGame.Find("InfoPopup/Lock").activeSelf);
        TestGame.Do("click InfoPopup/PrevButton");
        Assert.Equal("Mittens", TestGame.Find<Text>("InfoPopup/Name").text);
        Assert.False(TestGame.Find("InfoPopup/Lock").activeSelf);
        TestGame.Do("click InfoPopup/CloseButton");
        Assert.False(TestGame.Find("InfoPopup").activeSelf);
    }

    [Fact]
    public void TheInfoPopupShowsTheCatItOpensOnAfterALockedOneWasBrowsed()
    {
        TestGame.New();
        // Reopening on cat 1 after browsing a locked cat must show its name and icon and hide the
        // lock, not keep the locked look.
        TestGame.Do("click ShopButton", "click ShopItem(Clone)#1/InfoButton", "click InfoPopup/NextButton", "click InfoPopup/CloseButton");
        TestGame.Do("click ShopItem(Clone)#1/InfoButton");
        Assert.Equal("Mittens", TestGame.Find<Text>("InfoPopup/Name").text);
        Assert.False(TestGame.Find("InfoPopup/Lock").activeSelf);
        Assert.True(TestGame.Find("InfoPopup/Icon").activeSelf);
    }

    [Fact]
    public void SettingsToggleTheSavedFlagsTheSoundAndTheirSprites()
    {
        TestGame.New();
        // The sound button flips only the sound flag and SoundManager.sfxMuted, leaving music
        // alone, and its sprite follows the flag.
        TestGame.Do("click SettingButton", "click SettingPopup/SoundButton");
        Assert.True(SaveData.isSoundMute());
        Assert.True(SoundManager.sfxMuted);
        Assert.Equal("SoundOff", TestGame.Find<Image>("SettingPopup/SoundButton").sprite.name);
        Assert.False(SaveData.isMusicMute());
        TestGame.Do("click SettingPopup/MusicButton", "click SettingPopup/SoundButton");
        Assert.True(SoundManager.musicMuted);
        Assert.Equal("MusicOff", TestGame.Find<Image>("SettingPopup/MusicButton").sprite.name);
        Assert.False(SaveData.isSoundMute());
        Assert.False(SoundManager.sfxMuted);
        Assert.Equal("SoundOn", TestGame.Find<Image>("SettingPopup/SoundButton").sprite.name);
        // The music flag is still set after a restart.
        TestGame.Restart();
        Assert.True(SaveData.isMusicMute());
    }
}
