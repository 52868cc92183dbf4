using System.IO.Compression;

public static class ZipHelper
{
    /// <summary>
    /// Extracts zipFile into destDir, replacing files already there when overwrite. Archives
    /// with a password are not supported (the game passes none).
    /// </summary>
    public static void UnZip(string zipFile, string destDir, string password, bool overwrite)
    {
        ZipFile.ExtractToDirectory(zipFile, destDir, overwrite);
    }
}
