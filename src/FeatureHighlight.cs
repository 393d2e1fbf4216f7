/*
 * Announces a newly unlocked feature: the popup shows the feature's name while that feature's
 * button waits at the anchor, then the button slides back to where it was. Each of the four
 * coroutines runs the same steps on its own button. They share the popup and the label, so
 * overlapping unlocks overwrite the text and the first to finish hides the popup.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FeatureHighlight : MonoBehaviour
{
    public Text featureName;
    public RectTransform anchor;
    public GameObject effect;
    public Button shopBtn;
    public Button roomBtn;
    public Button missionBtn;
    public Button goldX2Btn;
    public GameObject popup;

    public void UnlockShop()
    {
        StartCoroutine(IEUnlockShop());
    }
    public void UnlockMission()
    {
        StartCoroutine(IEUnlockMission());
    }
    public void UnlockRoom()
    {
        StartCoroutine(IEUnlockRoom());
    }
    public void UnlockGoldX2()
    {
        StartCoroutine(IEGoldX2());
    }

    private IEnumerator IEUnlockShop()
    {
        featureName.text = "SHOP";
        popup.SetActive(true);
        // Captured before the button moves to the anchor; this is the world position it returns
        // to.
        var originPos = shopBtn.GetComponent<RectTransform>().position;
        shopBtn.transform.position = anchor.position;
        // The button cannot be pressed during the two seconds it sits at the anchor.
        shopBtn.interactable = false;
        shopBtn.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        shopBtn.transform.DOMove(originPos, 1);
        // Set right after the one-second DOMove starts, so the button can be pressed while it is
        // still sliding back.
        shopBtn.interactable = true;
        popup.SetActive(false);
    }
    private IEnumerator IEUnlockMission()
    {
        featureName.text = "MISSION";
        popup.SetActive(true);
        var originPos = missionBtn.GetComponent<RectTransform>().position;
        missionBtn.transform.position = anchor.position;
        missionBtn.interactable = false;
        missionBtn.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        missionBtn.transform.DOMove(originPos, 1);
        missionBtn.interactable = true;
        popup.SetActive(false);
    }
    private IEnumerator IEUnlockRoom()
    {
        featureName.text = "ROOM";
        popup.SetActive(true);
        var originPos = roomBtn.GetComponent<RectTransform>().position;
        roomBtn.transform.position = anchor.position;
        roomBtn.interactable = false;
        roomBtn.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        roomBtn.transform.DOMove(originPos, 1);
        roomBtn.interactable = true;
        popup.SetActive(false);
    }
    private IEnumerator IEGoldX2()
    {
        featureName.text = "GOLDX2";
        popup.SetActive(true);
        var originPos = goldX2Btn.GetComponent<RectTransform>().position;
        goldX2Btn.transform.position = anchor.position;
        goldX2Btn.interactable = false;
        goldX2Btn.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        goldX2Btn.transform.DOMove(originPos, 1);
        goldX2Btn.interactable = true;
        popup.SetActive(false);
    }
}
