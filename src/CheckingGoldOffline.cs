/*
 * Pays gold for time spent away from the game. The local time is saved to PlayerPrefs when focus
 * is lost or the app quits. CheckOffline runs at Start and on regaining focus, and once the
 * first-merge tutorial is done it turns the gap into a reward popup. Remaining x2 boost time is
 * used up during the absence, and the x2 part of the absence pays double.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TalnoNex;
public class CheckingGoldOffline : MonoBehaviour
{
    public GameObject offLineGoldPopup;
    public Text earnText;

    public TemplateList templateList;

    private PlayerData playerData;
    private GoldX2Data goldX2Data;
    public int maxDayoffline = 3;

    // Start is called before the first frame update
    void Start()
    {
        playerData = this.GetService<DataService>().GetSingleData<PlayerData>("PLAYER_DATA");
        goldX2Data = this.GetService<DataService>().GetSingleData<GoldX2Data>("X2_DATA");
        StartCoroutine(CheckOffline());
    }

    private IEnumerator CheckOffline()
    {
        if (TutorialManager.Instance.isFinish(TutorialManager.FIRST_MERGE))
        {
            templateList = this.GetService<DataService>().GetSingleData<TemplateList>("TEMPLATE");
            yield return new WaitForSeconds(0.1f);
            if (PlayerPrefs.GetString("OfflineTime") != string.Empty)
            {
                var timeOffline = GetOfflineTime();
                // The check runs at Start and again on the focus every start brings, so the
                // saved time is used once and the absence is not paid or counted twice.
                PlayerPrefs.DeleteKey("OfflineTime");
                var timeNow = System.DateTime.Now;
                var dif = timeNow.Subtract(timeOffline);
                int offlineTimeInSecond = (int)dif.TotalSeconds;
                Debug.Log("Offline time : " + offlineTimeInSecond);

                // Absences of 60 s or less pay nothing, and since the saved time is already
                // deleted, they are simply dropped.
                if (offlineTimeInSecond > 60)
                {
                    int x2Time = 0;
                    // Boost time that outlasts the absence is reduced and restarted with the
                    // remainder; otherwise the whole boost counts as x2 time and is cleared. For
                    // example, 900 s of x2 and 600 s away leave 300 s running and count 600 s as
                    // x2.
                    if (playerData.timeX2 > 0)
                    {
                        if (playerData.timeX2 >= offlineTimeInSecond)
                        {
                            x2Time = offlineTimeInSecond;
                            playerData.timeX2 = playerData.timeX2 - offlineTimeInSecond;
                            goldX2Data.currentCoolDown = playerData.timeX2;
                            GoldController.Instance.EnableX2Gold(playerData.timeX2);
                        }
                        else
                        {
                            x2Time = playerData.timeX2;
                            playerData.timeX2 = 0;
                            goldX2Data.currentCoolDown = 0;
                        }
                    }

                    // Caps paid time at maxDayoffline days, which is 259,200 s for the default of
                    // 3.
                    if (offlineTimeInSecond > 24 * 60 * 60 * maxDayoffline)
                    {
                        offlineTimeInSecond = 24 * 60 * 60 * maxDayoffline;
                    }

                    // Pays 30% of the rate without the live x2 or x5, doubled for the x2 part.
                    // At 2 gold/s, 3,600 s with 600 s of x2 gives 3,000 × 0.6 + 600 × 1.2 = 2,520.
                    var reward = ((offlineTimeInSecond - x2Time) * GoldController.Instance.CalculateBaseGoldAvg() * 0.3f) +
                                 (x2Time * (GoldController.Instance.CalculateBaseGoldAvg() * 0.3f * 2));


                    // templateList.ParseToString formats the reward for display, while the popup's
                    // Setup receives the raw amount.
                    earnText.text = "+" + templateList.ParseToString(reward) + "";


                    offLineGoldPopup.SetActive(true);
                    offLineGoldPopup.GetComponent<GoldOfflinePopup>().Setup(reward);
                }
            }
        }
    }

    void OnApplicationQuit()
    {
        // The time is stored as the current culture's text for DateTime.Now and read back by
        // Convert.ToDateTime in GetOfflineTime.
        PlayerPrefs.SetString("OfflineTime", System.DateTime.Now.ToString());
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            PlayerPrefs.SetString("OfflineTime", System.DateTime.Now.ToString());
        }
        else
        {
            StartCoroutine(CheckOffline());
        }
    }

    private System.DateTime GetOfflineTime()
    {
        return System.Convert.ToDateTime(PlayerPrefs.GetString("OfflineTime"));
    }
}
