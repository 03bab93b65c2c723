// Stand-in for Basler.Pylon (camera SDK), camera part: the pixel layout of a frame.
namespace Basler.Pylon { public enum PixelType { Undefined, Mono8, BayerRG8, RGB8packed } }
