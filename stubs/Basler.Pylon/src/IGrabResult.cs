// Stand-in for Basler.Pylon (camera SDK), camera part: a grabbed frame.
using System;

namespace Basler.Pylon
{
    public partial interface IGrabResult : IDisposable
    {
        int Width { get; }
        int Height { get; }
        object PixelData { get; }
        PixelType PixelTypeValue { get; }
        bool GrabSucceeded { get; }
        int ErrorCode { get; }
        string ErrorDescription { get; }
        IGrabResult Clone();
    }
}
