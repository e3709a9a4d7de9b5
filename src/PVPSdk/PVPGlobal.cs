using System;
using System.Collections.Generic;
using UnityEngine;
using PVPSdk.PVP.Handler;

namespace PVPSdk
{
    /// <summary>
    /// The SDK's state and handlers. Network threads never touch the state: they queue actions,
    /// and the hidden dispatcher runs them on the main thread.
    /// </summary>
    public static class PVPGlobal
    {
        public static readonly HandlerRegister handlerRegister = new HandlerRegister();

        /// <summary>
        /// Set by a successful sign-in; cleared by Player.OpLoginOut.
        /// </summary>
        public static Player player { get; internal set; }

        public static LocalAppPlayer localAppPlayer { get; internal set; }

        /// <summary>
        /// Set when a match request was sent; the cancel goes through it.
        /// </summary>
        public static Lobby lobby { get; internal set; }

        /// <summary>
        /// Set before the handler that tells of the match or challenge is raised; cleared by the
        /// leave response.
        /// </summary>
        public static Room room { get; internal set; }

        public static bool isInRoom
        {
            get { return room != null; }
        }

        public static bool isLogined
        {
            get { return player != null; }
        }

        /// <summary>
        /// Bumped by Clear, so results of a cleared session that are still on their way are dropped
        /// instead of reaching the next session's handlers.
        /// </summary>
        internal static int session;

        private static readonly Queue<Action> queue = new Queue<Action>();

        private static PVPDispatcher dispatcher;

        /// <summary>
        /// Called in every NetWorkManager.Awake. Makes the dispatcher once, and again when the
        /// engine has destroyed it (a destroyed object compares equal to null). Scene loads keep
        /// it, so it is gone only after the whole world was torn down for a new start, and the
        /// old session's connection and state go with it.
        /// </summary>
        public static void Init(string appKey)
        {
            if (dispatcher == null)
            {
                PVP.ICM.gameServerClient.Close();
                Clear();
                GameObject go = new GameObject("PVPSdk");
                UnityEngine.Object.DontDestroyOnLoad(go);
                dispatcher = go.AddComponent<PVPDispatcher>();
            }
        }

        internal static void Post(Action action)
        {
            Post(session, action);
        }

        internal static void Post(int fromSession, Action action)
        {
            lock (queue)
            {
                if (fromSession == session)
                {
                    queue.Enqueue(action);
                }
            }
        }

        /// <summary>
        /// Runs the actions queued before this call. Those queued meanwhile wait for the next
        /// frame, so a connect retried from its own error handler is tried at most once a frame.
        /// An action that throws leaves the ones after it queued.
        /// </summary>
        internal static void RunQueued()
        {
            int count;
            lock (queue)
            {
                count = queue.Count;
            }
            for (; count > 0; count--)
            {
                Action action;
                lock (queue)
                {
                    if (queue.Count == 0)
                    {
                        return;
                    }
                    action = queue.Dequeue();
                }
                action();
            }
        }

        /// <summary>
        /// Forgets the player, room, lobby and everything queued; the caller closes the connection.
        /// </summary>
        internal static void Clear()
        {
            lock (queue)
            {
                session++;
                queue.Clear();
            }
            player = null;
            localAppPlayer = null;
            lobby = null;
            room = null;
        }
    }

    /// <summary>
    /// The hidden DontDestroyOnLoad object that raises the SDK's handlers on the main thread.
    /// </summary>
    internal class PVPDispatcher : MonoBehaviour
    {
        private void Update()
        {
            PVPGlobal.RunQueued();
        }
    }
}
