/*
 * Declares an empty class with only a public parameterless constructor.
 */
namespace Drabevex.Network
{
    public class NetworkResolver
    {
        public NetworkResolver() { }

        
    }
}
