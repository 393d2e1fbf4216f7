/*
 * Shows the level-up reward screen. SetReward hides all four reward slots, then shows and fills
 * the slot matching each entry in the list and writes the new level. Closing the popup after level
 * 2, 3 or 4 unlocks the shop, double gold or missions through FeatureHighlight.
 */
using System.Collections.Generic;
using DG.Tweening;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

public class RewardPopup : MonoBehaviour
{
	public GameObject gemReward;

	public GameObject goldReward;

	public GameObject normalSpotReward;

	public GameObject fishingSpotReward;

	public Text levelText;

	private TemplateList templateList;

	private int _level;

	private void OnEnable()
	{
		SoundManager.PlaySFX("LevelUp");
	}

	public void SetReward(List<RewardData> datas, int level)
	{
		if (templateList == null)
		{
			templateList = gameObject.GetService<DataService>().GetSingleData<TemplateList>("TEMPLATE");
		}
		_level = level;
		gemReward.SetActive(value: false);
		goldReward.SetActive(value: false);
		normalSpotReward.SetActive(value: false);
		fishingSpotReward.SetActive(value: false);
		for (int i = 0; i < datas.Count; i++)
		{
			if (datas[i].item == RewardItem.Gold)
			{
				goldReward.SetActive(value: true);
				// The amount goes into the first Text under the slot's second child, and only gold
				// is formatted through the template list. A second entry of the same type
				// overwrites this text.
				goldReward.transform.GetChild(1).GetComponentInChildren<Text>().text = "+ " + templateList.ParseToString(datas[i].value);
			}
			if (datas[i].item == RewardItem.Diamond)
			{
				gemReward.SetActive(value: true);
				gemReward.transform.GetChild(1).GetComponentInChildren<Text>().text = "+ " + datas[i].value;
			}
			if (datas[i].item == RewardItem.NormalSpot)
			{
				normalSpotReward.SetActive(value: true);
				normalSpotReward.transform.GetChild(1).GetComponentInChildren<Text>().text = "+ " + datas[i].value;
			}
			if (datas[i].item == RewardItem.FishingSpot)
			{
				fishingSpotReward.SetActive(value: true);
				fishingSpotReward.transform.GetChild(1).GetComponentInChildren<Text>().text = "+ " + datas[i].value;
			}
		}
		levelText.text = "" + level;
	}

	private void OnDisable()
	{
		// _level keeps the level from the last SetReward call, which is the level the popup
		// announced.
		if (_level == 2)
		{
			UnityEngine.Object.FindObjectOfType<FeatureHighlight>().UnlockShop();
		}
		if (_level == 3)
		{
			UnityEngine.Object.FindObjectOfType<FeatureHighlight>().UnlockGoldX2();
		}
		if (_level == 4)
		{
			UnityEngine.Object.FindObjectOfType<FeatureHighlight>().UnlockMission();
		}
	}
}
