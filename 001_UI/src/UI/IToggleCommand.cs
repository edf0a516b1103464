/*
 * Command contract with separate enable and disable operations, neither returning anything.
 */
namespace UI
{
    public interface IToggleCommand
    {
        void Enable();
        void Disable();
    }
}
