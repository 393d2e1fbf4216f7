using DG.Tweening;
using UnityEngine;

/// <summary>
/// Slides the main camera between the main area and the room, then tells which area it reached.
/// </summary>
public class CameraSlider : MonoBehaviour
{
    public Transform mainArea;
    public Transform roomArea;

    public void SlideToRoom()
    {
        Slide(roomArea, GameArea.Room);
    }

    public void SlideToMain()
    {
        Slide(mainArea, GameArea.Main);
    }

    private void Slide(Transform area, GameArea gameArea)
    {
        var camera = CameraCache.Main.transform;
        camera.DOMove(new Vector3(area.position.x, area.position.y, camera.position.z), 0.5f)
            .OnComplete(() => MMEventManager.TriggerEvent(new SlideCameraEvent(gameArea)));
    }
}
