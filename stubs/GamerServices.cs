// Stand-in for Xbox LIVE sign-in and the marketplace (Microsoft.Xna.Framework.GamerServices), which
// MonoGame lacks on the desktop. Nobody is signed in at start; ShowSignIn signs in one local profile
// named after the user's login. The game stays a trial: IsTrialMode answers true and ShowMarketplace
// buys nothing.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>
        /// True (unpaid): nothing in the game sets it; only a test's own call may.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        /// <summary>
        /// The guide is never shown.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Gamer.SignedInGamers.SignIn(PlayerIndex.One, new SignedInGamer(Environment.UserName));
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            return CompletedResult.Complete(callback, state);
        }

        public static Storage.StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return new Storage.StorageDevice();
        }
    }

    public abstract class Gamer
    {
        private static SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        public string Gamertag { get; protected set; }
    }

    public class SignedInGamer : Gamer
    {
        internal SignedInGamer(string gamertag)
        {
            Gamertag = gamertag;
        }

        public GamerProfile GetProfile()
        {
            return new GamerProfile();
        }

        public IAsyncResult BeginGetProfile(AsyncCallback callback, object state)
        {
            return CompletedResult.Complete(callback, state);
        }

        public GamerProfile EndGetProfile(IAsyncResult result)
        {
            return GetProfile();
        }
    }

    public class GamerProfile
    {
    }

    /// <summary>
    /// The gamer signed in on each controller, or null.
    /// </summary>
    public class SignedInGamerCollection
    {
        private SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
        }

        internal void SignIn(PlayerIndex index, SignedInGamer gamer)
        {
            gamers[(int)index] = gamer;
        }
    }

    /// <summary>
    /// A request that has finished by the time it is returned; its callback has already run.
    /// </summary>
    internal class CompletedResult : IAsyncResult
    {
        private object state;

        public static IAsyncResult Complete(AsyncCallback callback, object state)
        {
            CompletedResult result = new CompletedResult();
            result.state = state;
            if (callback != null)
                callback(result);
            return result;
        }

        public object AsyncState
        {
            get { return state; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get { return new ManualResetEvent(true); }
        }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }
    }
}
