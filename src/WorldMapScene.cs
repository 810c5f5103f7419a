using UnityEngine;

/// <summary>
/// The world map: the stage that starts the battle and the element chart.
/// </summary>
public class WorldMapScene : MonoBehaviour
{
    public ElementChartDialog elementChartDialog;

    void Awake()
    {
        elementChartDialog.OnClose = () => elementChartDialog.Show(false);
    }

    public void ButtonClick_ElementChart()
    {
        SoundManager.Instance.PlaySideButtonSound();
        elementChartDialog.Show(true);
    }

    public void ButtonClick_Stage()
    {
        SoundManager.Instance.PlayMainButtonSound();
        Application.LoadLevel("Battle");
    }
}
