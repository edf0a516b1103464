using System;
using Cameras;
using UnityEngine;

namespace Scene
{
    /// <summary>
    /// Starts the view: Scene.exe [SITE] [Perspective|Orthographic], then the player's commands on
    /// standard input.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var site = args.Length > 0 ? args[0] : "Chita";
            var focusType = args.Length > 1 ? (ECameraFocusType)Enum.Parse(typeof(ECameraFocusType), args[1]) : ECameraFocusType.Orthographic;
            SceneBuilder.Build(site, focusType);
            Player.Run();
        }
    }
}
