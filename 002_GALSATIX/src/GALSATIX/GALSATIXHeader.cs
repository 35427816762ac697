/*
 * Unity property attribute that stores a title string passed to its constructor.
 */
using UnityEngine;

namespace GALSATIX
{
    public class GALSATIXHeader : PropertyAttribute
    {
        public string title = string.Empty;

        public GALSATIXHeader(string title)
        {
            this.title = title;
        }
    }
}
