/*
 * A route command; RouteNumber defaults to 0 and is only read for ByRouteId commands.
 */
namespace RouteSystem
{
    public readonly struct RouteMessage
    {
        public readonly ERouteCommandType CommandType;
        public readonly int RouteNumber;

        public RouteMessage(ERouteCommandType commandType, int routeNumber = 0)
        {
            CommandType = commandType;
            RouteNumber = routeNumber;
        }
    }
}
