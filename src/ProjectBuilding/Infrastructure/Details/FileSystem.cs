/*
 * Saving creates the directory and any missing parents first, then creates or overwrites the file;
 * deleting removes the whole tree and skips a missing path, so dropping artifacts twice does
 * nothing.
 */
using ProjectBuilding.Application;

namespace ProjectBuilding.Infrastructure.Details;

public class SaveFileToDirectory : ISaveFileToDirectory
{
    public void Save(string directory, string fileName, string text)
    {
        Directory.CreateDirectory(directory);
        File.WriteAllText(Path.Combine(directory, fileName), text);
    }
}

public class DeleteDirectory : IDeleteDirectory
{
    public void Delete(string path)
    {
        if (Directory.Exists(path))
        {
            Directory.Delete(path, true);
        }
    }
}
