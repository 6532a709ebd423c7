// Stand-in for UnityThreading.UnityThreadHelper: gives access to the main-thread dispatcher.
namespace UnityThreading
{
    public static class UnityThreadHelper
    {
        public static Dispatcher Dispatcher
        {
            get { return Dispatcher.Main; }
        }
    }
}
