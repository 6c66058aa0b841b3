using System.IO;

namespace QuavoLix.Classes.FileClassifications.Actions
{
    /// <summary>
    /// One step of a file type's test, run against the file from where the previous step left the
    /// stream.
    /// </summary>
    internal interface IClassificatorAction
    {
        bool DoMatch(FileStream stream);
    }
}
