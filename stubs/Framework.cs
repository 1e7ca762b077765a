// Plain stand-in for Microsoft.Xna.Framework (XNA 3.1): the game loop runs one frame for each
// line of standard input; vector, rectangle, colour and matrix math is real.
using System;
using System.Collections.Generic;
using System.Numerics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class Game : IDisposable
    {
        internal GraphicsDeviceManager graphics;
        private bool exiting;

        public ContentManager Content { get; } = new ContentManager();
        public List<GameComponent> Components { get; } = new List<GameComponent>();
        public GraphicsDevice GraphicsDevice { get { return graphics.GraphicsDevice; } }

        /// <summary>Makes the 800x600 device, then runs a frame for each line of standard input.</summary>
        public void Run()
        {
            graphics.GraphicsDevice = new GraphicsDevice(800, 600);
            Initialize();
            GameTime time = new GameTime(TimeSpan.FromSeconds(1.0 / 60));
            string line;
            for (int frame = 1; !exiting && (line = Console.ReadLine()) != null; frame++)
            {
                GamePad.Take(line);
                Update(time);
                Draw(time);
                Frame.Present(frame);
            }
        }

        public void Exit()
        {
            exiting = true;
        }

        protected virtual void Initialize()
        {
            foreach (GameComponent component in Components)
            {
                component.Initialize();
            }
            LoadContent();
        }

        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }
        /// <summary>
        /// Empty in this stub; XNA's base Update and Draw also update and draw the game's enabled
        /// components.
        /// </summary>
        protected virtual void Update(GameTime gameTime) { }
        protected virtual void Draw(GameTime gameTime) { }

        public void Dispose()
        {
            UnloadContent();
        }
    }

    public class GameComponent
    {
        /// <summary>
        /// The game argument is dropped here, and components are never updated or drawn each frame;
        /// XNA keeps it as the component's Game.
        /// </summary>
        public GameComponent(Game game) { }
        public virtual void Initialize() { }
    }

    public class DrawableGameComponent : GameComponent
    {
        public DrawableGameComponent(Game game) : base(game) { }
    }

    public class GraphicsDeviceManager
    {
        public GraphicsDevice GraphicsDevice { get; internal set; }

        public GraphicsDeviceManager(Game game)
        {
            game.graphics = this;
        }
    }

    public class GameTime
    {
        public TimeSpan ElapsedGameTime { get; }

        public GameTime(TimeSpan elapsed)
        {
            ElapsedGameTime = elapsed;
        }
    }

    public enum PlayerIndex { One, Two, Three, Four }

    public struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float Length()
        {
            return (float)Math.Sqrt(X * X + Y * Y);
        }

        public static Vector2 operator *(Vector2 v, float scale)
        {
            return new Vector2(v.X * scale, v.Y * scale);
        }
    }

    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 Up { get { return new Vector3(0, 1, 0); } }

        internal System.Numerics.Vector3 Numeric { get { return new System.Numerics.Vector3(X, Y, Z); } }
    }

    public struct Rectangle
    {
        public int X, Y, Width, Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public void Offset(int x, int y)
        {
            X += x;
            Y += y;
        }

        public bool Intersects(Rectangle other)
        {
            return X < other.X + other.Width && other.X < X + Width && Y < other.Y + other.Height && other.Y < Y + Height;
        }
    }

    public struct Color
    {
        public byte R, G, B, A;

        public Color(int r, int g, int b)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = 255;
        }

        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color WhiteSmoke { get { return new Color(245, 245, 245); } }
        public static Color Orange { get { return new Color(255, 165, 0); } }
        public static Color CornflowerBlue { get { return new Color(100, 149, 237); } }
        public static Color DarkSlateBlue { get { return new Color(72, 61, 139); } }
    }

    /// <summary>XNA's row-vector matrix, handed on to System.Numerics, which keeps the same order.</summary>
    public struct Matrix
    {
        internal Matrix4x4 Numeric;

        private Matrix(Matrix4x4 numeric)
        {
            Numeric = numeric;
        }

        public static Matrix Identity { get { return new Matrix(Matrix4x4.Identity); } }

        public static Matrix CreateLookAt(Vector3 position, Vector3 target, Vector3 up)
        {
            return new Matrix(Matrix4x4.CreateLookAt(position.Numeric, target.Numeric, up.Numeric));
        }

        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float near, float far)
        {
            return new Matrix(Matrix4x4.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, near, far));
        }

        public static Matrix CreateRotationX(float radians)
        {
            return new Matrix(Matrix4x4.CreateRotationX(radians));
        }

        public static Matrix CreateRotationY(float radians)
        {
            return new Matrix(Matrix4x4.CreateRotationY(radians));
        }

        public static Matrix CreateScale(float scale)
        {
            return new Matrix(Matrix4x4.CreateScale(scale));
        }

        public static Matrix CreateTranslation(float x, float y, float z)
        {
            return new Matrix(Matrix4x4.CreateTranslation(x, y, z));
        }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            return new Matrix(a.Numeric * b.Numeric);
        }
    }

    public static class MathHelper
    {
        public const float PiOver4 = (float)(Math.PI / 4);

        public static float ToRadians(float degrees)
        {
            return (float)(degrees * Math.PI / 180);
        }
    }
}
