using System;
using System.IO;

namespace Agilent.TMFramework.ComponentModel.Services.Utility
{
	#region FileSystemCrawler
    /// <summary>
    /// FileSystemCrawler is basic utility used to crawl through the directories
    /// and subdirectories.
    /// </summary>
    public class FileSystemCrawler
    {
		#region public methods

        /// The callback to call when each file is seen.
        /// Return false if you want to stop.
        public delegate bool CrawlerCallBack(FileInfo file);

        /// Allows us to sort the fileinfos by write time.
        private class FileInfoWriteTimeComparer : System.Collections.IComparer
        {
			/// <summary>
			/// Compares two fileinfo objects.
			/// </summary>
			/// <param name="a">The first FileInfo.</param>
			/// <param name="b">The second FileInfo.</param>
			/// <returns>
			/// -1 iff a was modified less recently than b,
			/// 1 iff a was modified more recently than b,
			/// 0 if a and b were modified at the same time.
			/// </returns>
            public int Compare(Object a, Object b)
            {
				FileInfo fileA = a as FileInfo;
				FileInfo fileB = b as FileInfo;
                return fileB.LastWriteTime.CompareTo(fileA.LastWriteTime);
            }
        }
		#endregion public methods

        /// Recursively crawl through the folder passed in.
        public void Crawl(string[] directories, string[] extensions, CrawlerCallBack callback)
        {
            if (directories == null)
            {
                return;
            }

            foreach (string dirName in directories)
            {
                if (!ProcessDirectory(dirName, extensions, callback))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 新しく新設したディレクトリ名を受け取るためのメソッド
        /// IM Framework 2.0.0新規メソッド
        /// </summary>
        /// <param name="dirName">ディレクトリ名</param>
        /// <param name="extensions">拡張子</param>
        /// <param name="callback">コールバック関数</param>
        /// <returns></returns>
        private bool ProcessDirectory(string dirName, string[] extensions, CrawlerCallBack callback)
        {
            DirectoryInfo dirInfo;
            if (Directory.Exists(dirName) == false)
            {
                return true;
            }
            try
            {
                dirInfo = new DirectoryInfo(dirName);
                return (ProcessDirectory(dirInfo, extensions, callback));
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// Actually does the work of crawling one directory.
        private bool ProcessDirectory(DirectoryInfo dirInfo, string[] extensions, CrawlerCallBack callback)
        {
            if (dirInfo == null || extensions == null)
            {
                return false;
            }

            // Perform the callbacks sorted by last modified times.
            // This is important to make sure we get the latest version of a dll.
            foreach (string extString in extensions)
            {
                FileInfo[] files = dirInfo.GetFiles("*" + extString);
                Array.Sort(files, new FileInfoWriteTimeComparer());
                if (files != null)
                {
                    foreach (FileInfo fi in files)
                    {
                        if (!callback(fi))
                        {
                            return false;
                        }
                    }
                }
            }

            DirectoryInfo[] dirs = dirInfo.GetDirectories();

            // Recursively process each subfolder.
            foreach (DirectoryInfo subDirInfo in dirs)
            {
                if (!ProcessDirectory(subDirInfo, extensions, callback))
                {
                    return false;
                }
            }

            return true;
        }
	}
	#endregion
}
