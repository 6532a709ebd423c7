// Stand-in for UnityEngine.Advertisements.Advertisement (Unity Ads): no placement is ready unless a test calls SetReady; a shown ad reports the result the test set.
using System.Collections.Generic;
using UnityThreading;

namespace UnityEngine.Advertisements
{
    /// <summary>
    /// Test-facing call: <see cref="SetReady"/> makes one placement ready and chooses what showing
    /// it reports (Finished, Skipped or Failed). Showing uses the ready ad up; the result reaches
    /// ShowOptions.resultCallback at the start of the next frame. Showing a placement that is not
    /// ready reports Failed the same way.
    /// </summary>
    public static class Advertisement
    {
        private static readonly Dictionary<string, ShowResult> ready = new Dictionary<string, ShowResult>();

        static Advertisement()
        {
            Engine.Resetting += () => ready.Clear();
        }

        public static bool isSupported
        {
            get { return true; }
        }

        public static void Initialize(string gameId)
        {
        }

        public static bool IsReady(string placementId)
        {
            return placementId != null && ready.ContainsKey(placementId);
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result;
            if (placementId != null && ready.TryGetValue(placementId, out result))
            {
                ready.Remove(placementId);
            }
            else
            {
                result = ShowResult.Failed;
            }

            if (showOptions != null && showOptions.resultCallback != null)
            {
                System.Action<ShowResult> callback = showOptions.resultCallback;
                UnityThreadHelper.Dispatcher.Dispatch(() => callback(result));
            }
        }

        /// <summary>Test-facing: makes the placement ready; showing it then reports result.</summary>
        public static void SetReady(string placementId, ShowResult result = ShowResult.Finished)
        {
            ready[placementId] = result;
        }
    }
}
