// Plain stand-in for Microsoft.Xna.Framework.Graphics and Content (XNA 3.1), a renderer that rasterises
// nothing: after each frame whose drawing differs from the one before it prints the frame's number,
// the asset names drawn (each once, in the order first drawn), then each string drawn, in quotes.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Graphics
{
    internal static class Frame
    {
        private static List<string> drawn = new List<string>();
        private static List<string> strings = new List<string>();
        private static string last;

        internal static void Drawn(string name)
        {
            if (!drawn.Contains(name))
            {
                drawn.Add(name);
            }
        }

        internal static void Said(string text)
        {
            strings.Add("\"" + text + "\"");
        }

        internal static void Present(int number)
        {
            string now = string.Join(" ", drawn.Concat(strings));
            if (now != last)
            {
                Console.WriteLine(number + " " + now);
            }
            last = now;
            drawn.Clear();
            strings.Clear();
        }
    }

    public class GraphicsDevice
    {
        public Viewport Viewport { get; }

        internal GraphicsDevice(int width, int height)
        {
            Viewport = new Viewport { Width = width, Height = height };
        }

        public void Clear(Color color) { }
        public void Clear(ClearOptions options, Color color, float depth, int stencil) { }
    }

    public struct Viewport
    {
        public int Width, Height;

        public float AspectRatio { get { return (float)Width / Height; } }
    }

    public enum ClearOptions { DepthBuffer }
    public enum SpriteBlendMode { AlphaBlend }
    public enum SpriteEffects { None }

    public class Texture2D
    {
        internal readonly string Name;
        /// <summary>
        /// Every texture reports 256 by 256 in this stub, whatever the asset; XNA gives the loaded
        /// image's own size.
        /// </summary>
        public int Width { get { return 256; } }
        public int Height { get { return 256; } }

        internal Texture2D(string name)
        {
            Name = name;
        }
    }

    public class SpriteFont
    {
        /// <summary>
        /// A fixed 16 pixels per character and 32 high here; XNA measures the font's real glyphs.
        /// </summary>
        public Vector2 MeasureString(string text)
        {
            return new Vector2(text.Length * 16, 32);
        }
    }

    public class SpriteBatch
    {
        public SpriteBatch(GraphicsDevice device) { }

        public void Begin(SpriteBlendMode blendMode) { }
        public void End() { }

        public void Draw(Texture2D texture, Rectangle destination, Color color)
        {
            Frame.Drawn(texture.Name);
        }

        public void Draw(Texture2D texture, Rectangle destination, Rectangle? source, Color color, float rotation, Vector2 origin, SpriteEffects effects, float depth)
        {
            Frame.Drawn(texture.Name);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? source, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float depth)
        {
            Frame.Drawn(texture.Name);
        }

        public void DrawString(SpriteFont font, string text, Vector2 position, Color color)
        {
            Frame.Said(text);
        }
    }

    public class BasicEffect
    {
        public Matrix World, View, Projection;
    }

    public class ModelMesh
    {
        private readonly string name;
        public List<BasicEffect> Effects { get; } = new List<BasicEffect> { new BasicEffect() };

        internal ModelMesh(string name)
        {
            this.name = name;
        }

        public void Draw()
        {
            Frame.Drawn(name);
        }
    }

    public class Model
    {
        public List<ModelMesh> Meshes { get; } = new List<ModelMesh>();

        internal Model(string name)
        {
            Meshes.Add(new ModelMesh(name));
        }
    }
}

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>Serves an object named after each asset and reads no file.</summary>
    public class ContentManager
    {
        public string RootDirectory { get; set; }

        /// <summary>
        /// Each call makes a new object in this stub, whereas XNA caches loaded assets and returns
        /// the same instance for a repeated name.
        /// </summary>
        public T Load<T>(string assetName)
        {
            if (typeof(T) == typeof(Texture2D))
            {
                return (T)(object)new Texture2D(assetName);
            }
            if (typeof(T) == typeof(Model))
            {
                return (T)(object)new Model(assetName);
            }
            return (T)(object)new SpriteFont();
        }
    }
}
