/*
 * Supplies two integers: the energy recovery time and the energy increment.
 */
namespace Belsavel.Energy
{
    public interface IEnergyDataSource
    {
        int EnergyRecoveryTime();
        int EnergyIncrement();
    }
}
