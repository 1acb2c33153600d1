/*
 * Uses the argument after --build-directory as the build root, or ProjectBuilding under the temp
 * path when that flag or its value is missing.
 */
namespace ProjectBuilding.Application;

public class CommandLineArguments(string[] arguments)
{
    public string BuildDirectory { get; } =
        arguments?.SkipWhile(argument => argument != "--build-directory").Skip(1).FirstOrDefault()
        ?? Path.Combine(Path.GetTempPath(), "ProjectBuilding");
}
