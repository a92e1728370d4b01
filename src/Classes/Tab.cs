using System;

namespace Launcherv1.Classes
{
    /// <summary>
    /// A launcher tab's front and back images and its tab index.
    /// </summary>
    public class Tab
    {
        public Uri UrlFront { get; set; }
        public Uri UrlBack { get; set; }
        public int Index { get; set; }
    }
}
