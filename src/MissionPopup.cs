using System;
using DG.Tweening;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the daily list under its title and the achievements below theirs, keeping achievements in
/// reordered order.
/// </summary>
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
		System.Collections.Generic.List<Mission> list = missionCollection.list.FindAll((Mission x) => x.missionType == MissionType.Daily);
		System.Collections.Generic.List<Mission> list2 = missionCollection.list.FindAll((Mission x) => x.missionType == MissionType.Achievement);
		// Daily rows are added after the daily title, and the achievement title is moved after
		// them, so achievement rows follow it.
		dailyTitle.SetParent(container);
		for (int i = 0; i < list.Count; i++)
		{
			SetMissionUI(list[i]);
		}
		archievermentTitle.SetAsLastSibling();
		for (int j = 0; j < list2.Count; j++)
		{
			SetMissionUI(list2[j]);
		}
	}

	private void SetMissionUI(Mission mission)
	{
		RectTransform component = UnityEngine.Object.Instantiate(missionPanel).GetComponent<RectTransform>();
		component.SetParent(container);
		component.localScale = Vector3.one;
		component.anchoredPosition3D = Vector3.one;
		component.gameObject.SetActive(value: true);
		if (mission.missionType == MissionType.Achievement)
		{
			// Only achievement rows are tracked for sorting; daily rows keep creation order.
			missionPanelList.Add(component.gameObject.GetComponent<MissionPanelUI>());
		}
		component.GetComponent<MissionPanelUI>().Setup(mission, missionDataList.list.Find((MissionData x) => x.missionID == mission.ID));
		Sort();
	}

	private void OnEnable()
	{
		if (missionPanelList != null && missionPanelList.Count > 0)
		{
			Sort();
		}
	}

	/// <summary>
	/// Claimed achievements drop to the bottom first, then unclaimed finished ones are placed right
	/// under the achievement title, so rows ready to claim come first.
	/// </summary>
	private void Sort()
	{
		int num = archievermentTitle.GetSiblingIndex() + 1;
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
				missionPanelList[j].transform.SetSiblingIndex(num);
			}
		}
	}
}
