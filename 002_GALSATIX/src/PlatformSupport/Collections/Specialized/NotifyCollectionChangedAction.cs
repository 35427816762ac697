/*
 * Change kinds for collection events, Add through Reset, with values 0–4.
 */
namespace PlatformSupport.Collections.Specialized
{
    public enum NotifyCollectionChangedAction
    {
        Add = 0x00,

        Remove = 0x01,

        Replace = 0x02,

        Move = 0x03,

        Reset = 0x04,
    }
}
