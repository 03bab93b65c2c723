// Stand-in for Basler.Pylon (camera SDK), camera part: the names of the stream grabber's parameters.
namespace Basler.Pylon
{
    public static partial class PLStream
    {
        public static readonly IntegerName MaxNumBuffer = new IntegerName("MaxNumBuffer"), Statistic_Total_Buffer_Count = new IntegerName("Statistic_Total_Buffer_Count");
    }
}
