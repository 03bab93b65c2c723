// Stand-in for Basler.Pylon (camera SDK), camera part: what a timed-out wait does.
namespace Basler.Pylon { public enum TimeoutHandling { Return, ThrowException } }
