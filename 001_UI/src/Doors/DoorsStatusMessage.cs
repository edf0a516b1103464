/*
 * Carries one open flag per door, in DoorsManager's list order; a null array throws
 * ArgumentNullException.
 */
using System;

namespace Doors
{
    public class DoorsStatusMessage
    {
        public bool[] doorsOpeningStatus;

        public DoorsStatusMessage(bool[] doorsOpeningStatus)
        {
            this.doorsOpeningStatus = doorsOpeningStatus ?? throw new ArgumentNullException(nameof(doorsOpeningStatus));
        }
    }
}
