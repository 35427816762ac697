// Stand-in for the PlatformSupport collections backport's change event data, which the project's
// NotifyCollectionChangedEventHandler names; no caller reads it.
using System;

namespace PlatformSupport.Collections.Specialized
{
    public class NotifyCollectionChangedEventArgs : EventArgs
    {
    }
}
