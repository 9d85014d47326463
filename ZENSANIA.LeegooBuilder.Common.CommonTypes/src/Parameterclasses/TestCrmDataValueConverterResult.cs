/*
 * Records a CRM value converter test run's result, success flag and elapsed milliseconds, measured
 * once in the constructor.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// Outcome of a test run of a CRM value converter.
    /// </summary>
    public class TestCrmDataValueConverterResult
    {
        public TestCrmDataValueConverterResult(string resultValue, bool successful, DateTime startTime)
        {
            ResultValue = resultValue;
            Successful = successful;
            // Rounds the time since startTime to whole milliseconds (1.6 ms gives 2). startTime
            // should be local time like DateTime.Now, or the difference is skewed.
            ProcessingTime = Convert.ToInt32((DateTime.Now - startTime).TotalMilliseconds);
        }

        public string ResultValue { get; set; }

        public bool Successful { get; set; }

        public int ProcessingTime { get; private set; }
    }
}
