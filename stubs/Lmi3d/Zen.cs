// Stand-in for Lmi3d.Zen and Lmi3d.Zen.Io (the base library of the 3D sensor vendor's .NET SDK): library start-up,
// the base object with Clone/Dispose, the SDK's exception, version numbers and IPv4 addresses.
using System;
using System.Net;

namespace Lmi3d.Zen
{
    public static class KApiLib
    {
        public static void Construct() { }
    }

    public class KException : Exception
    {
        public KException(string message) : base(message) { }
    }

    public class KVersion
    {
        public KVersion(int major, int minor, int release, int build) { Major = major; Minor = minor; Release = release; Build = build; }
        public int Major { get; }
        public int Minor { get; }
        public int Release { get; }
        public int Build { get; }
    }

    public class KObject : IDisposable
    {
        public Type GetKType() { return GetType(); }
        public T Clone<T>() where T : KObject { return (T)Copy(); }
        protected virtual KObject Copy() { return (KObject)MemberwiseClone(); }
        public virtual void Dispose() { }
    }
}

namespace Lmi3d.Zen.Io
{
    public class KIpAddress
    {
        readonly IPAddress address;
        KIpAddress(IPAddress a) { address = a; }
        public static KIpAddress Parse(string s) { return new KIpAddress(IPAddress.Parse(s)); }
        public override string ToString() { return address.ToString(); }
    }
}
