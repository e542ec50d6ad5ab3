namespace Belsavel.Core
{
    public static class MathUtils
    {
        /// <summary>
        /// Wraps value into [min, max): max wraps to min and min - 1 to max - 1. An empty range
        /// (max not above min) gives min.
        /// </summary>
        public static int Wrap(int value, int min, int max)
        {
            int range = max - min;
            if (range <= 0)
            {
                return min;
            }
            int offset = (value - min) % range;
            return min + (offset < 0 ? offset + range : offset);
        }
    }
}
