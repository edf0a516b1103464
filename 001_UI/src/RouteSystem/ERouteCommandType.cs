/*
 * Route commands: open all, close all, or act on one route by id.
 */
namespace RouteSystem
{
    public enum ERouteCommandType
    {
        OpenAll,
        CloseAll,
        ByRouteId
    }
}
