/*
 * Writes a mission save file by hand and restarts so it loads, then reads the popup's rows top to
 * bottom to check order, progress, reward text and claiming. Type 0 missions list under DailyTitle
 * and type 1 under AchievementTitle, with claimed ones sorted to the end.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests
{
    [Fact]
    public void MissionsShowTheirProgressAndAFinishedOneClaimsItsRewardOnce()
    {
        TestGame.New();
        // Daily 1 is complete at 10, daily 2 is part done and achievement 101 is already claimed.
        File.WriteAllText(TestGame.SaveFile("MissionData"), "{\"list\":[" +
            "{\"missionType\":0,\"missionID\":1,\"process\":10},{\"missionType\":0,\"missionID\":2,\"process\":5}," +
            "{\"missionType\":0,\"missionID\":3,\"process\":0},{\"missionType\":1,\"missionID\":101,\"process\":1,\"isClaimed\":true}," +
            "{\"missionType\":1,\"missionID\":102,\"process\":3},{\"missionType\":1,\"missionID\":103,\"process\":3}]}");
        TestGame.Restart();
        TestGame.Do("click MissionButton");
        var container = TestGame.Find("MissionPopup/Container").transform;
        // Mission rows are named by their Description text and header rows by their object name.
        string[] order = new string[container.childCount];
        for (int i = 0; i < container.childCount; i++)
        {
            var row = container.GetChild(i);
            order[i] = row.GetComponent<MissionPanelUI>() != null ? row.Find("Description").GetComponent<Text>().text : row.name;
        }
        Assert.Equal(new[] { "DailyTitle", "Merge 10 cats", "Collect gold 20 times", "Watch 3 ads", "AchievementTitle",
            "Buy 3 boosters", "Buy 50 cats", "Unlock a level 5 cat" }, order);
        var merge = container.GetChild(1);
        Assert.Equal("10/10", merge.Find("Progress").GetComponent<Text>().text);
        Assert.Equal("20K", merge.Find("Reward").GetComponent<Text>().text);
        // Collecting gold at 5 of 20 is unfinished and shows no claim button; row 7 is the claimed
        // achievement, placed last and marked complete.
        Assert.False(container.GetChild(2).Find("ClaimButton").gameObject.activeSelf);
        Assert.True(container.GetChild(7).Find("Complete").gameObject.activeSelf);

        // Claiming pays the 20K once, marks the row complete, hides its button and sets isClaimed
        // in the saved list.
        merge.Find("ClaimButton").GetComponent<Button>().OnPointerClick(null);
        Assert.Equal(20000, TestGame.Player.Gold);
        Assert.True(merge.Find("Complete").gameObject.activeSelf);
        Assert.False(merge.Find("ClaimButton").gameObject.activeSelf);
        Assert.True(TestGame.Data<MissionDataList>("MISSION_DATA").list[0].isClaimed);

        // Row 5, complete at 3 of 3, pays 15 gems; on reopening, the now-claimed row moves to the
        // end of the achievements.
        container.GetChild(5).Find("ClaimButton").GetComponent<Button>().OnPointerClick(null);
        Assert.Equal(15, TestGame.Player.Gem);
        TestGame.Do("click MissionPopup/CloseButton", "click MissionButton");
        Assert.Equal("Buy 50 cats", container.GetChild(5).Find("Description").GetComponent<Text>().text);
        Assert.Equal("Buy 3 boosters", container.GetChild(7).Find("Description").GetComponent<Text>().text);
    }
}
