using Belmera.Utils.Singleton;

/// <summary>
/// The overlay that dims the scene behind an open window.
/// </summary>
public class BlackRect : SceneSingleton<BlackRect>
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
