/*
 * Each Renew swaps in a new token source atomically and cancels the previous one, so only the
 * token from the latest Renew stays uncancelled.
 */
namespace ProjectBuilding.Application;

public interface ICancellationAgent
{
    CancellationToken Renew();
}

public class CancellationAgent : ICancellationAgent
{
    private CancellationTokenSource _source = new();

    public CancellationToken Renew()
    {
        var source = new CancellationTokenSource();
        Interlocked.Exchange(ref _source, source).Cancel();
        return source.Token;
    }
}
