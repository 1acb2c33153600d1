/*
 * Interfaces through which the application reaches the compiler, the file system and hashing;
 * RunCompiler, SaveFileToDirectory, DeleteDirectory and ComputeHashService implement them.
 */
using ProjectBuilding.Messages;

namespace ProjectBuilding.Application;

public interface IRunCompiler
{
    Task<bool> Run(string directory, CancellationToken token);
}

public interface ISaveFileToDirectory
{
    void Save(string directory, string fileName, string text);
}

public interface IDeleteDirectory
{
    void Delete(string path);
}

public interface IComputeHashService
{
    string Compute(IEnumerable<ProjectComponent> components);
}
