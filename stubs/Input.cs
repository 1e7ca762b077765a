// Plain stand-in for Microsoft.Xna.Framework.Input (XNA 3.1): only controller One is connected, and
// each line of standard input is its state for one frame, words separated by spaces:
// A B Start (buttons held), Up Down Left Right (D-pad), LX=<-1..1> LY=<-1..1> (left thumbstick),
// Off (controller One unplugged), SignIn=<gamertag> and SignOut (Xbox LIVE on controller One).
using System;
using System.Globalization;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState { Released, Pressed }

    public struct GamePadButtons
    {
        public ButtonState A, B, Start;
    }

    public struct GamePadDPad
    {
        public ButtonState Up, Down, Left, Right;
    }

    public struct GamePadThumbSticks
    {
        public Vector2 Left;
    }

    public struct GamePadState
    {
        public bool IsConnected;
        public GamePadButtons Buttons;
        public GamePadDPad DPad;
        public GamePadThumbSticks ThumbSticks;
    }

    public static class GamePad
    {
        private static GamePadState one;

        public static GamePadState GetState(PlayerIndex index)
        {
            return index == PlayerIndex.One ? one : new GamePadState();
        }

        internal static void Take(string line)
        {
            one = new GamePadState { IsConnected = true };
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = word.Split('=', 2);
                switch (pair[0])
                {
                    case "A": one.Buttons.A = ButtonState.Pressed; break;
                    case "B": one.Buttons.B = ButtonState.Pressed; break;
                    case "Start": one.Buttons.Start = ButtonState.Pressed; break;
                    case "Up": one.DPad.Up = ButtonState.Pressed; break;
                    case "Down": one.DPad.Down = ButtonState.Pressed; break;
                    case "Left": one.DPad.Left = ButtonState.Pressed; break;
                    case "Right": one.DPad.Right = ButtonState.Pressed; break;
                    case "LX": one.ThumbSticks.Left.X = float.Parse(pair[1], CultureInfo.InvariantCulture); break;
                    case "LY": one.ThumbSticks.Left.Y = float.Parse(pair[1], CultureInfo.InvariantCulture); break;
                    case "Off": one.IsConnected = false; break;
                    case "SignIn": Gamer.SignedInGamers.SignIn(pair[1]); break;
                    case "SignOut": Gamer.SignedInGamers.Clear(); break;
                }
            }
            if (!one.IsConnected)
            {
                one = new GamePadState();
            }
        }
    }
}
