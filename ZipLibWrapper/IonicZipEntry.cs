/*
 * Adapts a DotNetZip ZipEntry to IZipEntry by forwarding every extraction call to the wrapped
 * entry. Entry must be set before any Extract call, and Name is stored separately rather than read
 * from the entry.
 */
using Ionic.Zip;
using System;
using System.IO;
namespace ZipLibWrapper
{
    public class IonicZipEntry : IZipEntry
    {
        ZipEntry entry;

        String name;

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public Object Entry
        {
            get { return entry; }
            // The cast throws InvalidCastException for any object that is not a ZipEntry.
            set { entry = (ZipEntry)value; }
        }

        public void Extract(String path)
        {
            // An existing file at the target is overwritten without prompting.
            entry.Extract(path, ExtractExistingFileAction.OverwriteSilently);
        }

        public void ExtractWithPassword(String path, String pwd)
        {
            entry.ExtractWithPassword(path, pwd);
        }
        public void ExtractWithPassword(MemoryStream ms, String pwd)
        {
            try
            {
                entry.ExtractWithPassword(ms, pwd);
            }
            catch (BadPasswordException)
            {
                // Callers can catch the wrapper's own exception without referencing Ionic.Zip,
                // though the library exception is not kept as an inner exception.
                throw new CustomBadPasswordException();
            }
        }

        public void Extract(MemoryStream ms)
        {
            entry.Extract(ms);
        }

    }
}
