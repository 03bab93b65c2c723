// Stand-in for Basler.Pylon (camera SDK), camera part: who runs the grab loop.
namespace Basler.Pylon { public enum GrabLoop { ProvidedByStreamGrabber, ProvidedByUser } }
