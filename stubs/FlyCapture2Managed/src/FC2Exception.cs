// Stand-in for FlyCapture2Managed (camera SDK): the error the SDK throws.
using System;

namespace FlyCapture2Managed
{
    public partial class FC2Exception : Exception
    {
        public FC2Exception(string message) : base(message) { }
    }
}
