using UnityEngine;

/// <summary>
/// Opens the main screen's popups.
/// </summary>
public class MainGameUI : Singleton<MainGameUI>
{
    public InfoPopup infoPopup;

    public void ShowInfoPopup(CatData catData)
    {
        infoPopup.gameObject.SetActive(true);
        infoPopup.Setup(catData);
    }
}
