namespace Belmera.Utils.Singleton
{
    /// <summary>
    /// A singleton that lives across scene loads. A duplicate is left alone, never destroyed:
    /// destroying the preloader ends the process outside the editor.
    /// </summary>
    public abstract class ApplicationSingleton<T> : SceneSingleton<T> where T : ApplicationSingleton<T>
    {
        protected override bool KeepsDuplicates => true;

        protected override void OnRegistered()
        {
            DontDestroyOnLoad(transform.root.gameObject);
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
