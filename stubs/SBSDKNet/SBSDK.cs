// Stand-in for the native structs of the scanner SDK (namespace SBSDK) that SBSDKNet's wrapper points at.
// Part of the device stand-in compiled into SBSDKNet (see Module1.cs); they hold only what the stand-in keeps.
using System;

namespace SBSDK
{
	/// <summary>The native scanner object: 8 bytes, a handle to the stand-in's connection state.</summary>
	public struct SB
	{
		public IntPtr state;
	}

	public struct SBMesh
	{
		public int numVertices, numNormals, numFaces, numVertexColors;
	}

	public enum SBScannerEventTypes
	{
		EVENT_CAPTURE_END,
		EVENT_TRANSFER_END,
		EVENT_MESH_GENERATION_END,
		EVENT_BUTTON,
		EVENT_TRIGGER,
	}

	public unsafe struct SBImage
	{
		public int width, height, bpp, camID, size;
		public byte* data;
	}

	/// <summary>A message handed to the registered callback; images are set for an image result.</summary>
	public unsafe struct SBCallbackMessage
	{
		public int type;
		public int numImages;
		public SBImage* images;
	}
}
