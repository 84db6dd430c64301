/*
 * Wraps a DotNetZip ZipFile behind the IZip interface, handing each call straight to the one
 * archive held in a field. CreateFile or Open, or a constructor that calls CreateFile, must run
 * before any other member. Each of them disposes the archive already held before replacing it. A
 * password given to CreateFile or Open also turns on AES-256 encryption.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;

namespace ZipLibWrapper {
    public class IonicZipWrapper : IZip, IDisposable {
        /// <summary>
        /// Null after the parameterless constructor, so member calls before CreateFile or Open find
        /// no archive.
        /// </summary>
        private ZipFile zipFile;

        public IonicZipWrapper() {
            
        }

        public IonicZipWrapper(string fileName, string pwd) {
            CreateFile(fileName, pwd);
        }

        public IonicZipWrapper(string fileName) {
            CreateFile(fileName);
        }

        #region IZip Members

        public void AddFile(string fileName, string path) {
            zipFile.AddFile(fileName, path);
        }

        public void AddFile(string fileName, MemoryStream ms) {
            zipFile.AddEntry(fileName, ms);
        }

        public void AddFolder(string folderName) {
            zipFile.AddDirectory(folderName);
        }

        /// <summary>
        /// Nothing reaches the disk until Save is called.
        /// </summary>
        public void CreateFile(string filename, string pwd) {
            Dispose(true);
            zipFile = new ZipFile(filename);
            setSecurity(pwd);
        }

        public void CreateFile(string filename) {
            Dispose(true);
            zipFile = new ZipFile(filename);
        }

        /// <summary>
        /// DotNetZip applies these settings to entries added after they are set.
        /// </summary>
        private void setSecurity(string pwd) {
            zipFile.Password = pwd;
            zipFile.Encryption = EncryptionAlgorithm.WinZipAes256;
        }

        /// <summary>
        /// The password is set after reading, so it serves protected entries and any entries added
        /// later.
        /// </summary>
        public void Open(string fileName, string pwd) {
            Dispose(true);
            zipFile = Ionic.Zip.ZipFile.Read(fileName);
            setSecurity(pwd);
        }

        public void Save() {
            zipFile.Save();
        }

        /// <summary>
        /// Builds a new list on every call, pairing each DotNetZip entry with its FileName.
        /// </summary>
        public List<IZipEntry> GetEntries() {
            var retVal = new List<IZipEntry>();
            foreach (var entry in zipFile) {
                var ionicEntry = new IonicZipEntry {Entry = entry, Name = entry.FileName};
                retVal.Add(ionicEntry);
            }
            return retVal;
        }
        #endregion

        #region IDisposable Members

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
        protected virtual void Dispose(bool disposing) {
            if (disposing && zipFile != null) {
                zipFile.Dispose();
            }
        }

        public void AddFileWithContent(string fileName, string content) {
            zipFile.AddEntry(fileName, content);
        }

        public bool ContainsEntry(string entry) {
            return zipFile.ContainsEntry(entry);
        }
    }
}
