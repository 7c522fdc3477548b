/*
 * Bit flags for the side modules that can be enabled, so any set of them combines into one value;
 * for example, LapTimes | Map is 257. Each Display attribute gives a shown name and a sort Order
 * that differs from the bit order. For example, TireHistory uses bit 4096 but has Order 7, which
 * places it between Tyres Average and Damage.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

using TalvaZo.Common.Converters;

namespace TalvaZo.Plugin.Models
{
    [Flags]
    [TypeConverter(typeof(EnumDisplayNameTypeConverter))]
    internal enum SideModules
    {
        /// <summary>
        /// Every value is a distinct power of two, so a new module needs the next unused bit,
        /// 16384.
        /// </summary>
        [Display(Name = "Lap Times", Order = 1)]
        LapTimes = 1,
        [Display(Name = "Sector Times", Order = 2)]
        SectorTimes = 2,
        [Display(Name = "Relative Board", Order = 3)]
        RelativeBoard = 4,
        [Display(Name = "Standings Board", Order = 4)]
        StandingsBoard = 8,
        [Display(Name = "Tyres", Order = 5)]
        Tires = 16,
        [Display(Name = "Tyres Average", Order = 6)]
        TireAverage = 32,
        [Display(Name = "Damage", Order = 8)]
        Damage = 64,
        [Display(Name = "Status", Order = 9)]
        Status = 128,
        [Display(Name = "Map", Order = 10)]
        Map = 256,
        [Display(Name = "Track Opponents", Order = 11)]
        TrackOpponents = 512,
        [Display(Name = "Class Opponents", Order = 12)]
        MyOpponents = 1024,
        [Display(Name = "Radar", Order = 13)]
        Radar = 2048,
        [Display(Name = "Tyre History", Order = 7)]
        TireHistory = 4096,
        [Display(Name = "iRating", Order = 14)]
        IRating = 8192
    }
}
