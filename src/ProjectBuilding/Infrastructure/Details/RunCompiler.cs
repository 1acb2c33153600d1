/*
 * Builds the project in a directory with dotnet build, posting each standard output line to the
 * log agent while it runs; success means exit code zero.
 */
using System.Diagnostics;
using AgentModel.Contract;
using ProjectBuilding.Application;
using SourceGenerator.Domain.Logger;

namespace ProjectBuilding.Infrastructure.Details;

public class RunCompiler(IAgent<LogMessage> logAgent) : IRunCompiler
{
    public async Task<bool> Run(string directory, CancellationToken token)
    {
        var startInfo = new ProcessStartInfo("dotnet", "build -nodeReuse:false")
        {
            WorkingDirectory = directory,
            RedirectStandardOutput = true
        };
        using var process = Process.Start(startInfo);
        try
        {
            // Draining output before waiting for exit keeps a full redirected pipe from blocking
            // the process.
            while (await process.StandardOutput.ReadLineAsync(token) is { } line)
            {
                logAgent.Post(new LogMessage(line));
            }

            await process.WaitForExitAsync(token);
        }
        catch (OperationCanceledException)
        {
            // Kills the whole process tree, then rethrows so the build reports cancellation.
            process.Kill(true);
            throw;
        }

        return process.ExitCode == 0;
    }
}
