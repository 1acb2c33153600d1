/*
 * Hashes one "id URN" line per component, joined by newlines in the given order, with SHA-256 into
 * 64 lowercase hex characters; reordering components changes the revision.
 */
using System.Security.Cryptography;
using System.Text;
using ProjectBuilding.Application;
using ProjectBuilding.Messages;

namespace ProjectBuilding.Infrastructure.Details;

public class ComputeHashService : IComputeHashService
{
    public string Compute(IEnumerable<ProjectComponent> components)
    {
        var text = string.Join("\n", components.Select(component => $"{component.UniqueId} {component.PluginUrn}"));
        return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
    }
}
