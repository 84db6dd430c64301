/*
 * Declares the library-neutral archive contract: IZip opens or creates an archive, adds files,
 * folders or text, and writes it with Save. GetEntries hands back IZipEntry objects for
 * extraction.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZipLibWrapper
{
    public interface IZip : IDisposable
    {
        void Open(String filename, String pwd);
        void CreateFile(String filename, String pwd);
        void CreateFile(String filename);
        void AddFile(String fileName, String path);
        void AddFile(String fileName, MemoryStream ms);
        void AddFileWithContent(String fileName, String content);

        void AddFolder(String folderName);

        void Save();

        List<IZipEntry> GetEntries();

        Boolean ContainsEntry(String entry);
    }

    public interface IZipEntry
    {
        String Name { get; }
        /// <summary>
        /// Typed Object so the contract carries no zip-library type; implementations cast it to
        /// their own entry class.
        /// </summary>
        Object Entry { get; set; }

        void Extract(String path);

        void ExtractWithPassword(String path, String pwd);

        void ExtractWithPassword(MemoryStream ms, String pwd);

        void Extract(MemoryStream ms);
    }
}
