/*
 * Turns components into generated source files, writes them into the directory and compiles it,
 * returning whether the compiler succeeded. The generator gets each component as its id and plugin
 * URN; only the compiler run takes the token, so generating and saving cannot be cancelled.
 */
using ProjectBuilding.Messages;
using SourceGenerator;

namespace ProjectBuilding.Application;

public interface ICompileProjectService
{
    Task<bool> Compile(string directory, IEnumerable<ProjectComponent> components, CancellationToken token);
}

public class CompileProjectService(
    ISourceGeneratorLibrary sourceGeneratorLibrary,
    ISaveFileToDirectory saveFileToDirectory,
    IRunCompiler runCompiler) : ICompileProjectService
{
    public Task<bool> Compile(string directory, IEnumerable<ProjectComponent> components, CancellationToken token)
    {
        var files = sourceGeneratorLibrary.Generate(components.Select(component => (component.UniqueId, component.PluginUrn)));
        foreach (var (fileName, text) in files)
        {
            saveFileToDirectory.Save(directory, fileName, text);
        }

        return runCompiler.Run(directory, token);
    }
}
