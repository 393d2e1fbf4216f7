using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A progress bar: fills its image by the given fraction.
/// </summary>
public class ProcessBarCustom : MonoBehaviour
{
    public Image fillImage;

    public void SetCurrentProcess(float process)
    {
        fillImage.fillAmount = process;
    }
}
