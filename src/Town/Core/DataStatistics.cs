namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Keeps the last values appended (up to a fixed count) and gives their average, to smooth
    /// values such as a drag speed over a few frames.
    /// </summary>
    public class DataStatistics
    {
        private readonly float[] values;
        private int count;
        private int next;

        public DataStatistics(int size)
        {
            values = new float[size > 0 ? size : 1];
        }

        /// <summary>
        /// Adds a value; once full, the oldest value is dropped.
        /// </summary>
        public void Append(float value)
        {
            values[next] = value;
            next = (next + 1) % values.Length;
            if (count < values.Length)
            {
                count++;
            }
        }

        /// <summary>
        /// Average of the values kept; 0 when empty.
        /// </summary>
        public float Average()
        {
            if (count == 0)
            {
                return 0f;
            }

            float sum = 0f;
            for (int i = 0; i < count; i++)
            {
                sum += values[i];
            }
            return sum / count;
        }

        public void Clear()
        {
            count = 0;
            next = 0;
        }
    }
}
