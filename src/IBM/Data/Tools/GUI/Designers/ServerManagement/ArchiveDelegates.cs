/*
 * Delegate types for enumerating zip archive entries and filtering them by java.util.zip ZipEntry.
 */
namespace IBM.Data.Tools.GUI.Designers.ServerManagement
{
    public delegate java.util.Enumeration EntryEnumerator();

    public delegate bool ZipEntryFilter(java.util.zip.ZipEntry entry);
}
