/*
 * Writes archives with IonicZipWrapper and reopens them with a second instance to check entry
 * names, contents, extraction targets and encryption. Each test gets its own temporary directory,
 * created in the constructor and deleted recursively in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;
using Xunit;
using ZipLibWrapper;

namespace ScuTools.Tests
{
    public class ZipTests : IDisposable
    {
        /// <summary>
        /// The "N" Guid format gives 32 hex digits without dashes, so the directory name is unique
        /// per test instance.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ZipTests-" + Guid.NewGuid().ToString("N"));
        private readonly string archive;

        public ZipTests()
        {
            Directory.CreateDirectory(dir);
            archive = Path.Combine(dir, "a.zip");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// A null password selects the plain extract. A leading U+FEFF byte-order mark is stripped
        /// after UTF-8 decoding, so the text compares equal whether or not the entry starts with
        /// one.
        /// </summary>
        private static string Read(IZipEntry entry, string pwd)
        {
            MemoryStream ms = new MemoryStream();
            if (pwd == null)
            {
                entry.Extract(ms);
            }
            else
            {
                entry.ExtractWithPassword(ms, pwd);
            }
            return Encoding.UTF8.GetString(ms.ToArray()).TrimStart((char)0xFEFF);
        }

        [Fact]
        public void PlainArchiveWithFileStreamTextAndFolderIsSavedAndOpened()
        {
            string source = Path.Combine(dir, "disk.txt");
            File.WriteAllText(source, "from disk");
            string folder = Path.Combine(dir, "folder");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "inner.txt"), "inner");
            using (IZip zip = new IonicZipWrapper(archive))
            {
                // The second argument places the file under "sub/", as ContainsEntry later
                // confirms.
                zip.AddFile(source, "sub");
                zip.AddFile("stream.bin", new MemoryStream(new byte[] { 65, 66 }));
                zip.AddFileWithContent("text.txt", "content");
                // The folder's contents land at the archive root ("inner.txt"), which gives four
                // entries in all.
                zip.AddFolder(folder);
                zip.Save();
            }

            using (IZip zip = new IonicZipWrapper())
            {
                zip.Open(archive, null);
                Assert.True(zip.ContainsEntry("sub/disk.txt"));
                Assert.True(zip.ContainsEntry("inner.txt"));
                Assert.False(zip.ContainsEntry("missing.txt"));
                // Entry names are full paths such as "sub/disk.txt", so they serve as dictionary
                // keys.
                var entries = zip.GetEntries().ToDictionary(e => e.Name);
                Assert.Equal(4, entries.Count);
                // Entry exposes the underlying Ionic ZipEntry. An archive created without a
                // password has no encryption.
                Assert.Equal(EncryptionAlgorithm.None, ((ZipEntry)entries["text.txt"].Entry).Encryption);
                Assert.Equal("AB", Read(entries["stream.bin"], null));
                Assert.Equal("content", Read(entries["text.txt"], null));
                string target = Path.Combine(dir, "out");
                // Extracting to a directory recreates the entry's "sub" path below it.
                entries["sub/disk.txt"].Extract(target);
                Assert.Equal("from disk", File.ReadAllText(Path.Combine(target, "sub", "disk.txt")));
            }
        }

        [Fact]
        public void PasswordArchiveIsAes256AndExtractsOnlyWithThePassword()
        {
            // A password given to the constructor makes entries WinZipAes256-encrypted.
            using (IZip zip = new IonicZipWrapper(archive, "geheim"))
            {
                zip.AddFileWithContent("secret.txt", "hidden");
                zip.Save();
            }

            using (IZip zip = new IonicZipWrapper())
            {
                zip.Open(archive, "geheim");
                IZipEntry entry = zip.GetEntries().Single();
                Assert.Equal(EncryptionAlgorithm.WinZipAes256, ((ZipEntry)entry.Entry).Encryption);
                Assert.Throws<CustomBadPasswordException>(() => Read(entry, "falsch"));
                // Only the stream overload translates the library's exception.
                Assert.Throws<BadPasswordException>(() => entry.ExtractWithPassword(Path.Combine(dir, "bad"), "falsch"));
                Assert.Equal("hidden", Read(entry, "geheim"));
                string target = Path.Combine(dir, "out");
                // With the right password, directory extraction writes the entry's file directly
                // below the target. The text is trimmed there because the file may carry a
                // byte-order mark.
                entry.ExtractWithPassword(target, "geheim");
                Assert.Equal("hidden", File.ReadAllText(Path.Combine(target, "secret.txt")).TrimStart((char)0xFEFF));
            }
        }
    }
}
