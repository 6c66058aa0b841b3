using System.Drawing;

namespace QuavoLix.Classes
{
    /// <summary>
    /// Icons and type description shown for one kind of entry (folder or file type).
    /// </summary>
    internal class UzFileInfo
    {
        internal Icon Icon { get; set; }
        internal Icon LargeIcon { get; set; }
        internal Icon SelectedIcon { get; set; }
        internal Icon LargeSelectedIcon { get; set; }
        internal string TypeDescription { get; set; }
    }
}
