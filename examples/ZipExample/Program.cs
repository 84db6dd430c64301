/*
 * Uses the IonicZipWrapper in two using blocks: the first writes a new password-protected archive
 * in the temp folder, and the second opens that archive to read it. Deleting any old archive first
 * makes each run start without one; File.Delete does nothing when the file is absent.
 */
using System;
using System.IO;
using System.Text;
using ZipLibWrapper;

namespace ZipExample
{
    /// <summary>
    /// Creates an AES-256 archive, adds a file, a stream and text, saves, reopens, lists and
    /// extracts it with the right password and shows what a wrong one gives.
    /// </summary>
    class Program
    {
        static void Main()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ZipExample");
            Directory.CreateDirectory(dir);
            string source = Path.Combine(dir, "settings.txt");
            File.WriteAllText(source, "Betriebsart=2");
            string archive = Path.Combine(dir, "config.zip");
            File.Delete(archive);

            using (IZip zip = new IonicZipWrapper(archive, "secret"))
            {
                zip.AddFile(source, "");
                zip.AddFile("stream.bin", new MemoryStream(Encoding.ASCII.GetBytes("from a stream")));
                zip.AddFileWithContent("note.txt", "text content");
                zip.Save();
            }

            using (IZip zip = new IonicZipWrapper())
            {
                zip.Open(archive, "secret");
                try
                {
                    // A wrong password is expected to throw CustomBadPasswordException. Any other
                    // exception is not caught and ends Main.
                    zip.GetEntries()[0].ExtractWithPassword(new MemoryStream(), "wrong");
                }
                catch (CustomBadPasswordException)
                {
                    Console.WriteLine("wrong password: CustomBadPasswordException");
                }
                foreach (IZipEntry entry in zip.GetEntries())
                {
                    MemoryStream ms = new MemoryStream();
                    entry.ExtractWithPassword(ms, "secret");
                    // Each entry is decoded as UTF-8, and a leading byte order mark (U+FEFF) is
                    // stripped if one is present.
                    Console.WriteLine(entry.Name + ": " + Encoding.UTF8.GetString(ms.ToArray()).TrimStart((char)0xFEFF));
                }
            }
        }
    }
}
