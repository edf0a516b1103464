/*
 * Route choices: open all, close all, or Schema.
 */
namespace UI.Route
{
    public enum RouteType
    {
        OpenAll,
        CloseAll,
        Schema
    }
}
