/*
 * Builds the mission list from the stored definitions: the daily heading and daily rows first,
 * then the achievement heading and achievement rows. Each row is set up with the saved progress
 * that matches its mission ID. Only achievement rows are tracked for sorting. Sort runs after each
 * row is added and on every later enable, moving claimed achievements to the bottom and claimable
 * ones just under the achievement heading.
 */
using System;
using DG.Tweening;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

public class MissionPopup : MonoBehaviour
{
	public Transform missionPanel;

	public Transform dailyTitle;

	public Transform archievermentTitle;

	public Transform container;

	private MissionCollection missionCollection;

	private MissionDataList missionDataList;

	private System.Collections.Generic.List<MissionPanelUI> missionPanelList = new System.Collections.Generic.List<MissionPanelUI>();

	private void Start()
	{
		missionCollection = gameObject.GetService<DataService>().GetSingleData<MissionCollection>("MiSSION_COLLECTION");
		missionDataList = gameObject.GetService<DataService>().GetSingleData<MissionDataList>("MISSION_DATA");
		SetupMissionList();
	}

	public void SetupMissionList()
	{
		System.Collections.Generic.List<Mission> dailyMissions = missionCollection.list.FindAll((Mission x) => x.missionType == MissionType.Daily);
		System.Collections.Generic.List<Mission> achievementMissions = missionCollection.list.FindAll((Mission x) => x.missionType == MissionType.Achievement);
		dailyTitle.SetParent(container);
		for (int i = 0; i < dailyMissions.Count; i++)
		{
			SetMissionUI(dailyMissions[i]);
		}
		// Moving the heading to the end of its siblings places it after the daily rows, so the
		// achievement rows added next follow it.
		archievermentTitle.SetAsLastSibling();
		for (int j = 0; j < achievementMissions.Count; j++)
		{
			SetMissionUI(achievementMissions[j]);
		}
	}

	private void SetMissionUI(Mission mission)
	{
		RectTransform row = UnityEngine.Object.Instantiate(missionPanel).GetComponent<RectTransform>();
		row.SetParent(container);
		row.localScale = Vector3.one;
		row.anchoredPosition3D = Vector3.one;
		row.gameObject.SetActive(value: true);
		if (mission.missionType == MissionType.Achievement)
		{
			missionPanelList.Add(row.gameObject.GetComponent<MissionPanelUI>());
		}
		// List.Find returns null when no saved progress has a matching missionID, and the row is
		// given whatever Find returns.
		row.GetComponent<MissionPanelUI>().Setup(mission, missionDataList.list.Find((MissionData x) => x.missionID == mission.ID));
		Sort();
	}

	private void OnEnable()
	{
		if (missionPanelList != null && missionPanelList.Count > 0)
		{
			Sort();
		}
	}

	private void Sort()
	{
		// The heading index is read once, and moving rows to the end doesn't shift it because they
		// all sit after the heading.
		int firstAchievementIndex = archievermentTitle.GetSiblingIndex() + 1;
		for (int i = 0; i < missionPanelList.Count; i++)
		{
			if (missionPanelList[i].isFinished() && missionPanelList[i].isClaimed())
			{
				missionPanelList[i].transform.SetAsLastSibling();
			}
		}
		for (int j = 0; j < missionPanelList.Count; j++)
		{
			if (missionPanelList[j].isFinished() && !missionPanelList[j].isClaimed())
			{
				// Every claimable row is put into the same slot, so later rows in the list end up
				// above earlier ones.
				missionPanelList[j].transform.SetSiblingIndex(firstAchievementIndex);
			}
		}
	}
}
