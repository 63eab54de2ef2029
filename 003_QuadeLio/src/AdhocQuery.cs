/*
 * A request that carries query text, which can be both set and read.
 */
namespace QuadeLio
{
    public interface AdhocQuery : Request
    {
        string Query { get; set; }
    }
}
