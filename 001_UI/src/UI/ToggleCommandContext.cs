/*
 * Forwards Enable and Disable to a replaceable toggle command. Built without a command, or before
 * SetCommand is called, both calls do nothing; once set, a command can be replaced but never
 * cleared, because null is rejected.
 */
using System;

namespace UI
{
    public class ToggleCommandContext
    {
        private IToggleCommand toggleCommand;
        public ToggleCommandContext(IToggleCommand toggleCommand)
        {
            this.toggleCommand = toggleCommand ?? throw new ArgumentNullException(nameof(toggleCommand));
        }

        public ToggleCommandContext()
        {
        }
        
        public void SetCommand(IToggleCommand toggleCommand)
        {
            this.toggleCommand = toggleCommand ?? throw new ArgumentNullException(nameof(toggleCommand));
        } 
        
        public void Enable()
        {
            // The null-conditional covers the parameterless constructor, where no command exists
            // yet.
            toggleCommand?.Enable();
        }

        public void Disable()
        {
            toggleCommand?.Disable();
        }
    }
}
