/*
 * Reads and changes energy; AddToEnergy can allow exceeding the maximum and returns an int.
 */
namespace Belsavel.Energy
{
    public interface IEnergyManager
    {
        int Energy();
        int MaxEnergy();

        int AddToEnergy(int change, bool allowOverMax);
        int TimeUntilNextEnergy();
        int TimeUntilFullEnergy();
    }
}
