/*
 * Gives the project's layer numbers their names through LayerMask.Define. Game.Start calls Define
 * before Scenes.Register, so the names exist before any scene is built.
 */
using UnityEngine;

namespace Host
{
    /// <summary>The project's layers, as its tag manager names them.</summary>
    public static class Layers
    {
        public const int Water = 4;
        public const int Gui2D = 8;
        public const int Gui3D = 9;
        public const int WaterWall = 10;
        public const int EndHookingReeling = 12;
        public const int FarHookingReeling = 13;

        public static void Define()
        {
            LayerMask.Define(Gui2D, "2DGui");
            LayerMask.Define(Gui3D, "3DGui");
            LayerMask.Define(WaterWall, "WaterWall");
            LayerMask.Define(EndHookingReeling, "EndHookingReeling");
            LayerMask.Define(FarHookingReeling, "FarHookingReeling");
        }
    }
}
