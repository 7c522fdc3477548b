/*
 * Fuel module choices: the Basic, Time or Refuel module.
 */
namespace TalvaZo.Plugin.Models
{
    internal enum FuelModule
    {
        Basic,
        Time,
        Refuel
    }
}
