// Stand-in for the Unity engine: Texture and Texture2D, a size and RGBA pixels (nothing is drawn).
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32,
        RGB24,
        RGBA32
    }

    public class Texture : Object
    {
        public virtual int width
        {
            get { return 0; }
        }

        public virtual int height
        {
            get { return 0; }
        }
    }

    public class Texture2D : Texture
    {
        private int _width;
        private int _height;
        internal byte[] _pixels = new byte[0];

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// The format and mipChain arguments are ignored: every texture stores four bytes per
        /// pixel, whatever format is asked for.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Resize(width, height);
        }

        public override int width
        {
            get { return _width; }
        }

        public override int height
        {
            get { return _height; }
        }

        internal void Resize(int width, int height)
        {
            _width = Math.Max(0, width);
            _height = Math.Max(0, height);
            _pixels = new byte[_width * _height * 4];
        }

        /// <summary>Copies the screen, which this stand-in never draws: the area reads as opaque black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int px = destX + x;
                    int py = destY + y;
                    if (px < 0 || py < 0 || px >= _width || py >= _height)
                    {
                        continue;
                    }
                    int i = (py * _width + px) * 4;
                    _pixels[i] = 0;
                    _pixels[i + 1] = 0;
                    _pixels[i + 2] = 0;
                    _pixels[i + 3] = 255;
                }
            }
        }

        /// <summary>
        /// Does nothing here, while Unity uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }
    }
}
