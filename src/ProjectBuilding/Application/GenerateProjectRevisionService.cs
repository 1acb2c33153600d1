/*
 * Names a list of components by its hash and keeps the list under that name, so a build that later
 * receives the name can look the components up again. Identical lists give the same revision and
 * replace the stored entry, and entries are never removed.
 */
using System.Collections.Concurrent;
using System.Collections.Immutable;
using ProjectBuilding.Messages;
using ProjectBuilding.Messages.CommandResults;

namespace ProjectBuilding.Application;

public interface IGenerateProjectRevisionService
{
    GenerateProjectRevisionResult Generate(ImmutableArray<ProjectComponent> components);
    bool TryGetComponents(string revision, out ImmutableArray<ProjectComponent> components);
}

public class GenerateProjectRevisionService(IComputeHashService computeHashService) : IGenerateProjectRevisionService
{
    private readonly ConcurrentDictionary<string, ImmutableArray<ProjectComponent>> _components = new();

    public GenerateProjectRevisionResult Generate(ImmutableArray<ProjectComponent> components)
    {
        // A default or empty array gets no revision, only a failure result.
        if (components.IsDefaultOrEmpty)
        {
            return GenerateProjectRevisionResult.AsFailure();
        }

        var revision = computeHashService.Compute(components);
        _components[revision] = components;
        return GenerateProjectRevisionResult.AsSuccess(revision);
    }

    public bool TryGetComponents(string revision, out ImmutableArray<ProjectComponent> components) =>
        _components.TryGetValue(revision, out components);
}
