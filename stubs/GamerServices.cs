// Plain stand-in for Microsoft.Xna.Framework.GamerServices (XNA 3.1) and Xbox LIVE: the Guide's boxes
// print and complete at once; gamers sign in and out on controller One through the pad's words.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    internal class Completed : IAsyncResult
    {
        internal object Value;
        public object AsyncState { get; private set; }
        public bool IsCompleted { get { return true; } }
        public bool CompletedSynchronously { get { return true; } }
        public WaitHandle AsyncWaitHandle { get { return null; } }

        internal static IAsyncResult Now(AsyncCallback callback, object state, object value)
        {
            Completed result = new Completed { AsyncState = state, Value = value };
            callback(result);
            return result;
        }
    }

    public enum MessageBoxIcon { Alert }

    public static class Guide
    {
        public static bool IsVisible { get { return false; } }

        /// <summary>Unpaid, so true; only a test's own call sets it false.</summary>
        public static bool IsTrialMode { get; set; } = true;

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton,
            MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine("message \"" + title + "\" \"" + text + "\" [" + string.Join("] [", buttons) + "]");
            return Completed.Now(callback, state, (int?)focusButton);
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((Completed)result).Value;
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            return Completed.Now(callback, state, new StorageDevice());
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return (StorageDevice)((Completed)result).Value;
        }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    /// <summary>The gamers signed in; only controller One has one.</summary>
    public class SignedInGamerCollection : List<SignedInGamer>
    {
        public SignedInGamer this[PlayerIndex index]
        {
            get { return index == PlayerIndex.One ? this.FirstOrDefault() : null; }
        }

        internal void SignIn(string gamertag)
        {
            Clear();
            Add(new SignedInGamer { Gamertag = gamertag });
        }
    }

    public class Gamer
    {
        public string Gamertag { get; internal set; }
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public class SignedInGamer : Gamer
    {
        public GamerPresence Presence { get; } = new GamerPresence();
        public AvatarDescription Avatar { get; } = new AvatarDescription();

        public IAsyncResult BeginGetProfile(AsyncCallback callback, object state)
        {
            return Completed.Now(callback, state, new GamerProfile { GamerPicture = new Texture2D(Gamertag) });
        }

        public GamerProfile EndGetProfile(IAsyncResult result)
        {
            return (GamerProfile)((Completed)result).Value;
        }
    }

    public class GamerProfile
    {
        public Texture2D GamerPicture { get; internal set; }
    }

    /// <summary>Kept and not shown; the game sets its mode by number.</summary>
    public enum GamerPresenceMode { }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
    }

    public class AvatarDescription { }

    public struct AvatarExpression { }

    public enum AvatarAnimationPreset { Stand0, Celebrate, Clap, MaleIdleLookAround }

    /// <summary>A preset animation with no keyframes here: it keeps its time and holds the avatar's 71 bones still.</summary>
    public class AvatarAnimation
    {
        public TimeSpan CurrentPosition { get; set; }
        public ReadOnlyCollection<Matrix> BoneTransforms { get; } = Enumerable.Repeat(Matrix.Identity, 71).ToList().AsReadOnly();
        public AvatarExpression Expression { get { return new AvatarExpression(); } }

        public AvatarAnimation(AvatarAnimationPreset preset) { }

        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            CurrentPosition += elapsedAnimationTime;
        }
    }

    /// <summary>Draws nothing; a draw counts as drawing the asset "avatar".</summary>
    public class AvatarRenderer
    {
        public Matrix World, View, Projection;

        public AvatarRenderer(AvatarDescription description) { }

        public void Draw(IList<Matrix> bones, AvatarExpression expression)
        {
            Frame.Drawn("avatar");
        }
    }
}

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>The game imports this namespace and calls nothing in it; this keeps the namespace.</summary>
    internal static class NetworkSession { }
}
