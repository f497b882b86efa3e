// Stand-in for the Facebook SDK for Unity (not the real plug-in): initialization and app
// activation only print.
using System;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            Console.WriteLine("[Facebook] initialized");
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
            Console.WriteLine("[Facebook] app activated");
        }
    }
}
