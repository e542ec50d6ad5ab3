/*
 * Appliance kinds with explicit values: None 0, Oven 1 << 0 = 1, FancyOven 1 << 1 = 2, Expresso 4,
 * Mixer 1 << 4 = 16, Blender 1 << 6 = 64.
 */
using Belsavel.Core;

namespace Belsavel.Game {

    public enum ApplianceType
    {
        None                = 0,
        Oven                = 1 << 0,
        FancyOven           = 1 << 1,
        Stove               = 3,
        Expresso            = 4,
        Mixer               = 1 << 4,
        Blender             = 1 << 6
    } ;
}
