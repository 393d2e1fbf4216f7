/*
 * Shows a cat's name, level, progress bars and animated portrait, and lets the player page to
 * neighbouring levels. Setup opens on a given cat, and Next and Prev step currentLevel by one and
 * look that cat up by level in the collection. A level above SaveData.HighestCatUnlock() is shown
 * as a lock named WHO?, with its level number and bars still filled in.
 */
using DG.Tweening;
using MoreMountains.NiceVibrations;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class InfoPopup : MonoBehaviour
{
	public Text catName;

	public Text catLevel;

	public Image revenueProgress;

	public Image fishingRateProgress;

	public Image lockImage;

	public SkeletonGraphic iconAnimation;

	private TemplateList templateList;

	private CatDataCollection catDataCollection;

	private int currentLevel;

	public void Setup(CatData catData)
	{
		// Both data sets are loaded together on the first Setup, and Next and Prev assume Setup
		// has already run.
		if (templateList == null)
		{
			templateList = gameObject.GetService<DataService>().GetSingleData<TemplateList>("TEMPLATE");
			catDataCollection = gameObject.GetService<DataService>().GetSingleData<CatDataCollection>("CAT_DATA_COLLECTION");
		}
		currentLevel = catData.level;
		catName.text = string.Concat("", catData.catName);
		catLevel.text = string.Concat("", catData.level);
		lockImage.gameObject.SetActive(value: false);
		iconAnimation.gameObject.SetActive(value: true);
		// Both bars use the same ratio, the cat's level over the level of the last entry in the
		// collection, so level 10 of 20 fills half.
		revenueProgress.fillAmount = (float)catData.level / catDataCollection.list[catDataCollection.list.Count - 1].level;
		fishingRateProgress.fillAmount = (float)catData.level / catDataCollection.list[catDataCollection.list.Count - 1].level;
		iconAnimation.skeletonDataAsset = catData.OnSpotAnim;
		// Initializing with overwrite rebuilds the skeleton so that the newly assigned asset is
		// the one drawn.
		iconAnimation.Initialize(overwrite: true);
	}

	public void Next()
	{
		// Paging forward stops once currentLevel reaches list.Count - 1.
		if (currentLevel >= catDataCollection.list.Count - 1)
		{
			return;
		}
		currentLevel++;
		CatData catData = catDataCollection.list.Find((CatData x) => x.level == currentLevel);
		// A locked level hides the animation, shows the lock image and returns before the portrait
		// asset is swapped.
		if (currentLevel > SaveData.HighestCatUnlock())
		{
			catName.text = "WHO?";
			catLevel.text = string.Concat("", catData.level);
			iconAnimation.gameObject.SetActive(value: false);
			lockImage.gameObject.SetActive(value: true);
			revenueProgress.fillAmount = (float)catData.level / catDataCollection.list[catDataCollection.list.Count - 1].level;
			fishingRateProgress.fillAmount = (float)catData.level / catDataCollection.list[catDataCollection.list.Count - 1].level;
			return;
		}
		catName.text = string.Concat("", catData.catName);
		catLevel.text = string.Concat("", catData.level);
		lockImage.gameObject.SetActive(value: false);
		iconAnimation.gameObject.SetActive(value: true);
		iconAnimation.skeletonDataAsset = catData.OnSpotAnim;
		iconAnimation.Initialize(overwrite: true);
		revenueProgress.fillAmount = (float)catData.level / catDataCollection.list[catDataCollection.list.Count - 1].level;
		fishingRateProgress.fillAmount = (float)catData.level / catDataCollection.list[catDataCollection.list.Count - 1].level;
	}

	public void Prev()
	{
		// Level 1 is the lower bound, and Prev does nothing there.
		if (currentLevel != 1)
		{
			currentLevel--;
			CatData catData = catDataCollection.list.Find((CatData x) => x.level == currentLevel);
			if (currentLevel > SaveData.HighestCatUnlock())
			{
				catName.text = "WHO?";
				catLevel.text = string.Concat("", catData.level);
				iconAnimation.gameObject.SetActive(value: false);
				lockImage.gameObject.SetActive(value: true);
				revenueProgress.fillAmount = (float)catData.level / catDataCollection.list[catDataCollection.list.Count - 1].level;
				fishingRateProgress.fillAmount = (float)catData.level / catDataCollection.list[catDataCollection.list.Count - 1].level;
			}
			else
			{
				catName.text = string.Concat("", catData.catName);
				catLevel.text = string.Concat("", catData.level);
				lockImage.gameObject.SetActive(value: false);
				iconAnimation.gameObject.SetActive(value: true);
				iconAnimation.skeletonDataAsset = catData.OnSpotAnim;
				iconAnimation.Initialize(overwrite: true);
				revenueProgress.fillAmount = (float)catData.level / catDataCollection.list[catDataCollection.list.Count - 1].level;
				fishingRateProgress.fillAmount = (float)catData.level / catDataCollection.list[catDataCollection.list.Count - 1].level;
			}
		}
	}
}
