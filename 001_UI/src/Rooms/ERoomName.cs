/*
 * Names the rooms and floors of the complex. Each member carries a Russian display label in a
 * Description attribute, which code can read back through System.ComponentModel reflection.
 */
using System.ComponentModel;

namespace Rooms
{
    public enum ERoomName
    {
        /// <summary>
        /// Common is the first member, so it is zero and therefore the default value of any unset
        /// ERoomName field.
        /// </summary>
        [Description("Комплекс")]
        Common,
        [Description("Лабиринт")]
        Maze,
        [Description("Теплокамера")]
        HeatChamber,
        [Description("Пультовая")]
        ControlRoom,
        [Description("Лабиринт 1 эт.")]
        Maze1stFloor,
        [Description("Лабиринт 2 эт.")]
        Maze2ndFloor,
        [Description("1 этаж")]
        FirstFloor,
        [Description("2 этаж")]
        SecondFloor,
        [Description("Насосная")]
        Pumping,
        [Description("Колодец")]
        Well,
        [Description("Котельная")]
        BoilerRoom,
        [Description("Газовое хранилище")]
        GasStorage,
        [Description("Тушение пожаров")]
        FireFight,
        [Description("3 этаж")]
        ThirdFloor,
        [Description("Емкость")]
        WaterRoom,
    }
}
