/*
 * Declares no members; all behaviour comes from its MonoSingleton<CoroutineSupport> base.
 */
using BaseComponents.Singleton;

namespace BaseComponents.Coroutines
{
    public class CoroutineSupport : MonoSingleton<CoroutineSupport>
    {
    }
}
