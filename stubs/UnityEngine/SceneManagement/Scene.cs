// Stand-in for the Unity engine: Scene, the handle of a loaded scene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly string _name;
        private readonly int _handle;

        internal Scene(string name, int handle)
        {
            _name = name;
            _handle = handle;
        }

        public string name
        {
            get { return _name ?? ""; }
        }
    }
}
