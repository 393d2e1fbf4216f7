/*
 * Plays the merge reveal in which two cats of one level combine into the next level. OnEnable
 * resets the popup to its fusion stage with the info panel and buttons hidden. Setup, called with
 * the merged level, fills the two input icons, the result icon, the name, the level and the bars.
 * FusionFinish then switches to the info stage, and a coroutine reveals the share and close
 * buttons in turn. Closing the popup fires OnFinish.
 */
using System;
using System.Collections;
using DG.Tweening;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

public class FusionPopup : MonoBehaviour
{
	public Image cat1;

	public Image cat2;

	public Image resultCat;

	public Ease easeType;

	public GameObject fusionFinish;

	public GameObject shareButton;

	public GameObject closeButton;

	public Action OnFinish;

	public Image progressRevenue;

	public Image progressSpeed;

	public Text nameText;

	public Text levelText;

	public GameObject infoPanel;

	private CatDataCollection catDataCollection;

	private int level;

	private void OnEnable()
	{
		SoundManager.PlaySFX("MergeFirstTime");
		fusionFinish.SetActive(true);
		infoPanel.SetActive(false);
		closeButton.gameObject.SetActive(false);
		shareButton.SetActive(false);
	}

	private void OnDisable()
	{
		if (OnFinish != null)
		{
			OnFinish();
		}
	}

	private void Start()
	{
		catDataCollection = gameObject.GetService<DataService>().GetSingleData<CatDataCollection>("CAT_DATA_COLLECTION");
	}

	public void Setup(int levelFusion)
	{
		level = levelFusion;
		// Setup can be called before Start has run, so the collection is also loaded here.
		if (catDataCollection == null)
		{
			catDataCollection = gameObject.GetService<DataService>().GetSingleData<CatDataCollection>("CAT_DATA_COLLECTION");
		}
		CatData catData = catDataCollection.list.Find((CatData x) => x.level == levelFusion);
		// Needs a cat at levelFusion + 1; merging the top-level cat finds none and resultData is null.
		CatData resultData = catDataCollection.list.Find((CatData x) => x.level == levelFusion + 1);
		cat1.sprite = catData.catIcon;
		cat1.SetNativeSize();
		cat2.sprite = catData.catIcon;
		cat2.SetNativeSize();
		// Fill is the merged level over the level of the last cat in the list: level 5 with a last
		// level of 20 gives 0.25.
		progressRevenue.fillAmount = (float)levelFusion / catDataCollection.list[catDataCollection.list.Count - 1].level;
		progressSpeed.fillAmount = (float)levelFusion / catDataCollection.list[catDataCollection.list.Count - 1].level;
		nameText.text = resultData.catName;
		levelText.text = "Lv." + resultData.level;
		resultCat.sprite = resultData.catIcon;
		resultCat.SetNativeSize();
	}

	public void FusionFinish()
	{
		fusionFinish.SetActive(false);
		StartCoroutine(ShowInfoButton());
	}

	private IEnumerator ShowInfoButton()
	{
		infoPanel.SetActive(value: true);
		yield return new WaitForSeconds(0.15f);
		// The share button appears only when the resulting cat is level 4 or higher, which means a
		// levelFusion of 3 or more.
		if (level + 1 >= 4)
		{
			shareButton.SetActive(value: true);
			yield return new WaitForSeconds(0.15f);
		}
		else
		{
			shareButton.SetActive(value: false);
		}
		closeButton.SetActive(value: true);
	}

	public void Share()
	{
		UnityEngine.Object.FindObjectOfType<ShareSupport>().ShareScreenshotWithText("");
	}
}
