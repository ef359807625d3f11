/*
 * Installs an update by extracting a zip package with SharpZipLib and then deleting the package.
 * The target root is Path.GetDirectoryName of the shared static InstallDiretory, which must be set
 * before Install, so a value ending in a separator installs into that folder itself. Entries whose
 * resolved path would leave that root are logged and skipped. An extraction error is logged and
 * rethrown, so the package is kept.
 */
using System;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using UnityEngine;

public class UpdateInstall
{
    private string filePath = string.Empty;
    //安装包路径
    public UpdateInstall(string _filePath)
    {
        filePath = _filePath;
    }
    //安装目录
    public static string InstallDiretory = string.Empty;
    //执行安装
    public void Install()
    {
        // An empty path does nothing: there is no extraction and no delete.
        if(string.IsNullOrEmpty(filePath))
        {
            return;
        }

        UnzipFile();
        File.Delete(filePath);
    }

    

    private void UnzipFile()
    {
        using (ZipInputStream stream = new ZipInputStream(File.OpenRead(filePath)))
        {
            try
            {
                ZipEntry entry;

                while ((entry = stream.GetNextEntry()) != null)
                {
                    // Recomputed for each entry, so every entry's directory is joined to the root
                    // from scratch.
                    string savePath = Path.GetDirectoryName(InstallDiretory);
                    string rootPath = savePath;
                    if (entry.Name != String.Empty)
                    {
                        string directoryName = Path.GetDirectoryName(entry.Name);

                        string fileName = Path.GetFileName(entry.Name);
                        //替换掉路径中的冒号替换为$,解决在Window系统下的路径中的冒号问题；
                        directoryName = directoryName.Replace(":", "$");
                        // With root /data/app and entry "a/b.txt", savePath becomes /data/app/a
                        // and the file is written to /data/app/a/b.txt.
                        savePath = savePath + "/" + directoryName;

                        // The directory is checked first so that nothing is created outside the
                        // root. The file path is checked again below, because a file name such as
                        // .. can still point outside.
                        if (!IsInsideDirectory(rootPath, savePath + "/"))
                        {
                            Debug.Log("解压跳过目录外条目: " + entry.Name);
                            continue;
                        }
                        
                        Directory.CreateDirectory(savePath);

                        if (fileName != String.Empty)
                        {
                            if (!IsInsideDirectory(rootPath, savePath + "/" + fileName))
                            {
                                Debug.Log("解压跳过目录外条目: " + entry.Name);
                                continue;
                            }
                            // File.Create replaces an existing file of the same name.
                            using (FileStream streamWriter = File.Create(savePath + "/" + fileName))
                            {

                                // Copies the current entry in 2048-byte chunks until Read returns
                                // 0 at the end of that entry.
                                int size = 2048;
                                byte[] data = new byte[2048];
                                while (true)
                                {
                                    size = stream.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        streamWriter.Write(data, 0, size);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Log("解压出错!! ex:" + ex.ToString());
                // Rethrowing skips the File.Delete call in Install, so a failed install leaves the
                // package in place.
                throw;
            }
        }
    }

    //判断路径是否位于安装目录之内
    private static bool IsInsideDirectory(string rootPath, string path)
    {
        // Both paths are normalised with GetFullPath, which resolves .. segments, and both are
        // given a trailing separator so that /app/data does not count as inside /app/dat. The
        // comparison is ordinal and therefore case-sensitive.
        string root = Path.GetFullPath(rootPath + "/");
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            root += Path.DirectorySeparatorChar;
        }
        string full = Path.GetFullPath(path);
        if (!full.EndsWith(Path.DirectorySeparatorChar.ToString()) && !full.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            full += Path.DirectorySeparatorChar;
        }
        return full.StartsWith(root, StringComparison.Ordinal);
    }
}
