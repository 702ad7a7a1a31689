// Stand-in for the Unity engine: WWW, here only reading file:// URLs, at once.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private readonly byte[] _bytes = new byte[0];
        private readonly string _error;

        public WWW(string url)
        {
            this.url = url;
            if (url == null || !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                _error = "Only file:// URLs can be read here: " + url;
                return;
            }
            try
            {
                _bytes = File.ReadAllBytes(Uri.UnescapeDataString(url.Substring("file://".Length)));
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
        }

        public string url { get; }

        public override bool keepWaiting
        {
            get { return false; }
        }

        /// <summary>Data that is not an image gives the engine's small 8x8 placeholder.</summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (!texture.LoadImage(_bytes))
            {
                texture.Resize(8, 8);
            }
        }
    }
}
