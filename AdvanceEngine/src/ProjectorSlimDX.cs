/*
 * Shows images across the whole window through a Direct3D 9 device created on the base form's
 * window. initGraphics builds the device, a vertex declaration and a four-vertex screen quad.
 * setImage then picks or builds a texture for the image, and Render draws the quad textured with
 * it. Textures live in textureList: its first entry is a scratch texture that is overwritten for
 * untagged images and whenever the cache is full, and later entries are keyed by
 * PImageTag.mString. Gamma scales the configured image colour into the vertex colour. While the
 * session is locked, device-loss recovery is suppressed; on unlock, initGraphics is retried up to
 * five times, one second apart, and the current image is shown again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using SlimDX;
using SlimDX.Direct3D9;
using Common;
using Microsoft.Win32;

namespace AdvanceEngine {
	class ProjectorSlimDX : ProjectorForm {
		#region class DXCache
		/// <summary>
		/// One cached texture and the tag string it was built from; a null id marks the shared
		/// scratch entry at index 0.
		/// </summary>
		class DXCache {
			internal string id;
			internal Texture tex;
		}
		#endregion

		/// <summary>Vertex structure</summary>
		struct CustomVertex {
			/// <summary>
			/// Field order and sizes must match the declaration in SetupVertices: 16-byte position
			/// at offset 0, packed colour at 16, texture coordinates at 20.
			/// </summary>
			internal Vector4 Position;
			internal int Color;
			internal float Tu;
			internal float Tv;
		}

		internal override Size size {
			get {
				return form.Size;
			}
			set {
				form.Size = value;
			}
		}
		/// <summary>
		/// Brightness multiplier, kept between 0 and 1 by the gamma setter.
		/// </summary>
		double m_Gamma = 1;



		// Direct3D object and device
		private Direct3D m_D3D = null;
		private Device m_Device = null;
		private Texture m_Texture = null;
		private List<DXCache> textureList = new List<DXCache>();
		/// <summary>
		/// Becomes true only at the end of a successful initGraphics and is cleared by Disconnect;
		/// Render, preCache and setImage do nothing useful while it is false.
		/// </summary>
		private bool initialized = false;
		/// <summary>
		/// True while the Windows session is locked, so Render skips device recovery, which cannot
		/// succeed then.
		/// </summary>
		private bool ignoreExceptions = false;

		internal ProjectorSlimDX(string _projectorID) : base(_projectorID) {
			SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;
		}

		private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e) {
			if (e.Reason == SessionSwitchReason.SessionLock) {
				ignoreExceptions = true;
			} else if (e.Reason == SessionSwitchReason.SessionUnlock) {
				ignoreExceptions = false;
				if (!initialized) return;
				// Retries run on a worker thread and sleep before each attempt; initGraphics
				// marshals itself onto the engine thread, and setImage redisplays the image kept
				// in this.image.
				Task.Run(() => {
					for (int i = 0; i < 5; i++) {
						System.Threading.Thread.Sleep(1000);
						if (initGraphics()) {
							setImage(this.image);
							break;
						}
					}
				});
			}
		}

		// Vertices of the screen quad
		CustomVertex[] vertices = null;

		internal override bool Connect() {
			if (IsConnected())
				return true;
			if (!base.Connect())
				return false;  // Couldn't connect

			return initGraphics();
		}

		internal override bool IsConnected() {
			return initialized && m_Device != null;
		}

		internal override bool Disconnect() {
			hide();
			initialized = false;
			// Every texture is disposed, the scratch one included, so the next initGraphics
			// creates a fresh scratch texture for the new device.
			foreach (DXCache cache in textureList) {
				cache.tex.Dispose();
			}
			textureList.Clear();
			if (m_Device != null) {
				if (m_Device.VertexDeclaration != null) {
					m_Device.VertexDeclaration.Dispose();
				}
				m_Device.Dispose();
				m_Device = null;
			}
			if (m_D3D != null) {
				m_D3D.Dispose();
				m_D3D = null;
			}
			return true;
		}

		/// <summary>
		/// Tears everything down first, so the same call serves first connection, lost-device
		/// recovery and session unlock. If any step throws it returns false and initialized stays
		/// false.
		/// </summary>
		internal bool initGraphics() {
			if (EngineHandler.InvokeRequired) {
				return EngineHandler.Invoke(() => { return initGraphics(); });
			}
			Disconnect();
			try {
				// Create parameters for device creation
				PresentParameters params_ = new PresentParameters();
				params_.Windowed = true;
				params_.PresentationInterval = PresentInterval.One;
				params_.SwapEffect = SwapEffect.Discard;
				// The back buffer, viewport, quad and every texture are sized from the window size
				// read at this moment.
				params_.BackBufferWidth = size.Width;
				params_.BackBufferHeight = size.Height;

				m_D3D = new Direct3D();
				m_Device = new Device(m_D3D, 0, DeviceType.Hardware, form.Handle, CreateFlags.SoftwareVertexProcessing, params_);
				// Set viewport
				m_Device.Viewport = new Viewport(0, 0, size.Width, size.Height);

				// Setup triangle
				SetupVertices();
				// Setup material and light (off)
				SetupMaterial();
				// A cache size of at least 1 leaves room for the scratch entry; at exactly 1,
				// every image goes through the scratch texture.
				if (Properties.Settings.Default.Projectors_ImageCacheSize < 1) {
					Properties.Settings.Default.Projectors_ImageCacheSize = 1;
					Properties.Settings.Default.Save();
				}
				createDefaultTexture();
				initialized = true;
			} catch {
				return false;
			}
			return true;
		}

		private void createDefaultTexture() {
			// Only refills an empty list, which is the state Disconnect leaves behind.
			if (textureList.Count != 0) return;
			DXCache cache = new DXCache() {
				id = null,
				tex = createTexture(),
			};
			textureList.Add(cache);
		}

		private Texture createTexture() {
			Texture tex = null;
			Bitmap tmpImage;
			MemoryStream ms;
			// Encodes a blank window-sized 24-bit bitmap as BMP in memory and loads it as a
			// managed texture; copyImageToTexture supplies the real pixels later.
			tmpImage = new Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			ms = new MemoryStream();
			tmpImage.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
			ms.Seek(0, SeekOrigin.Begin);
			tex = Texture.FromStream(m_Device, ms, tmpImage.Width, tmpImage.Height, 0, Usage.None, Format.R8G8B8, Pool.Managed, Filter.None, Filter.None, 0);
			tmpImage.Dispose();
			return tex;
		}

		/// <summary>
		/// Uses GDI+ on the level-0 surface's device context and stretches img to the surface size.
		/// The Graphics object must be released before ReleaseDC, and the DC before the surface is
		/// disposed.
		/// </summary>
		private void copyImageToTexture(Image img, Texture tex) {
			// Get first mip-level of the texture
			Surface surface = tex.GetSurfaceLevel(0);
			// Get device context from the surface
			IntPtr hdc = surface.GetDC();
			// Create a graphics object from the device context
			Graphics graph = Graphics.FromHdc(hdc);
			// Draw the bitmap on the graphics object that represents the texture surface
			graph.DrawImage(img, new Rectangle(0, 0, surface.Description.Width, surface.Description.Height));
			graph.Dispose();
			// Release device context to surface
			surface.ReleaseDC(hdc);
			surface.Dispose();
		}

		/// <summary>
		/// Looks up a cached texture by tag string first. Example with a cache size of 3: the
		/// scratch entry plus two tagged images fill the list, so a third new tagged image finds
		/// Count 3 &gt;= 3 and gets the scratch texture. With cacheOnly set, nothing is copied into
		/// the scratch, so pre-caching never changes what is on screen.
		/// </summary>
		private Texture getTexture(Image image, bool cacheOnly) {
			if (image.Tag != null && image.Tag.GetType() == typeof(PImageTag)) {
				foreach (DXCache cache in textureList) {
					if (!string.IsNullOrEmpty(cache.id)) {
						PImageTag imgTag = (PImageTag)image.Tag;
						if (cache.id.Equals(imgTag.mString)) {
							return cache.tex;
						}
					}
				}
			}
			// When the cache is full or the image has no PImageTag, the shared scratch texture is
			// overwritten, so a previously returned scratch texture shows the newest image.
			if (textureList.Count >= Properties.Settings.Default.Projectors_ImageCacheSize || image.Tag == null || image.Tag.GetType() != typeof(PImageTag)) {
				if (!cacheOnly) {
					copyImageToTexture(image, textureList[0].tex);
				}
				return textureList[0].tex;
			}
			DXCache newCache = new DXCache();
			newCache.tex = createTexture();
			copyImageToTexture(image, newCache.tex);
			// Only images tagged with a PImageTag reach this point and are cached.
			if (image.Tag.GetType() == typeof(PImageTag)) {
				PImageTag imgTag = (PImageTag)image.Tag;
				newCache.id = imgTag.mString;
				textureList.Add(newCache);
			}
			return newCache.tex;
		}

		/// <summary>
		/// Runs on the form's thread and builds cached textures for tagged images ahead of display,
		/// up to the cache limit.
		/// </summary>
		internal override void preCache(Image[] imgList) {
			if (form.InvokeRequired) {
				form.Invoke(new Action<Image[]>(preCache), imgList);
				return;
			}
			if (!initialized || imgList == null) return;
			foreach (Image img in imgList) {
				getTexture(img, true);
			}
		}

		internal override void setImage(Image a_Image) {
			if (EngineHandler.InvokeRequired) {
				EngineHandler.Invoke(() => {
					setImage(a_Image);
				});
				return;
			}

			// The image is stored even when it cannot be shown, so the unlock retry can display it
			// later.
			this.image = a_Image;
			if (!initialized || image == null) {
				hide();
				return;
			}

			m_Texture = getTexture(image, false);
			Render();
			show();
		}

		/// <summary>
		/// Draws the quad as a two-triangle strip and presents it; with no image, the scene is
		/// presented without drawing the quad.
		/// </summary>
		internal void Render() {
			try {
				if (!initialized || m_Device == null) return;
				m_Device.BeginScene();
				if (image != null) {
					// Clearing the fixed-function format lets the vertex declaration set in
					// SetupVertices describe the vertex layout.
					m_Device.VertexFormat = VertexFormat.None;
					m_Device.SetTexture(0, m_Texture);
					m_Device.DrawUserPrimitives(PrimitiveType.TriangleStrip, 2, vertices);
				}
				m_Device.EndScene();
				m_Device.Present();
			} catch (Direct3D9Exception ex) {
				if (!ignoreExceptions) {
					// If the Device is lost, try to recover it
					if (ex.ResultCode == ResultCode.DeviceLost || ex.ResultCode == ResultCode.DeviceNotReset ||
						ex.ResultCode == ResultCode.DeviceHung || ex.ResultCode == ResultCode.DeviceRemoved) {
						// Recovery rebuilds the device and texture cache from scratch through
						// initGraphics.
						initGraphics();
					}
				}
			}
		}

		/// <summary>Material and Light setup</summary>
		protected void SetupMaterial() {
			m_Device.Material = new Material { Diffuse = Color.White, Ambient = Color.White, Specular = Color.White };
		}

		internal override double gamma {
			get {
				return m_Gamma;
			}
			set {
				m_Gamma = value;
				Utility.Clamp<double>(0.0, ref m_Gamma, 1.0);
				updateGamma();
			}
		}

		private void updateGamma() {
			if (vertices == null) return;
			// Example: a configured red of 200 at gamma 0.5 gives 100; the mask keeps each channel
			// within 0–255.
			double r = Properties.Settings.Default.Projectors_ImageColour.R * m_Gamma;
			double g = Properties.Settings.Default.Projectors_ImageColour.G * m_Gamma;
			double b = Properties.Settings.Default.Projectors_ImageColour.B * m_Gamma;
			int col = Color.FromArgb(255, (int)r & 255, (int)g & 255, (int)b & 255).ToArgb();
			// Set the RGBA for all four vertices
			for (int i = 0; i < vertices.Length; i++) {
				vertices[i].Color = col;
			}
			Render();
		}

		/// <summary>Setup vertices</summary>
		protected void SetupVertices() {
			// Positions are pre-transformed pixel coordinates, so at 1024x768 the corners are
			// (0,0), (1023,0), (0,767) and (1023,767). This vertex order forms two triangles in a
			// strip.
			float dX = (float)size.Width;
			float dY = (float)size.Height;

			VertexElement[] ve = new VertexElement[]{
				new VertexElement (0 /*stream*/, 0 /*offset*/, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.PositionTransformed, 0 /*usageIndex*/),
				new VertexElement (0 /*stream*/, 16/*offset*/, DeclarationType.Color, DeclarationMethod.Default, DeclarationUsage.Color, 0 /*usageIndex*/),
				new VertexElement (0 /*stream*/, 20/*offset*/, DeclarationType.Float2, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 0 /*usageIndex*/),
				VertexElement.VertexDeclarationEnd,
			};
			m_Device.VertexDeclaration = new VertexDeclaration(m_Device, ve);

			vertices = new CustomVertex[4];

			vertices[0].Position = new Vector4(0.0f, 0.0f, 0.0f, 1.0f);
			vertices[0].Tu = 0.0f;
			vertices[0].Tv = 0.0f;

			vertices[1].Position = new Vector4(dX - 1, 0.0f, 0.0f, 1.0f);
			vertices[1].Tu = 1.0f;
			vertices[1].Tv = 0.0f;

			vertices[2].Position = new Vector4(0.0f, dY - 1, 0.0f, 1.0f);
			vertices[2].Tu = 0.0f;
			vertices[2].Tv = 1.0f;

			vertices[3].Position = new Vector4(dX - 1, dY - 1, 0.0f, 1.0f);
			vertices[3].Tu = 1.0f;
			vertices[3].Tv = 1.0f;

			// Fills in the vertex colours from the current gamma, which also triggers a first
			// Render.
			updateGamma();
		}//protected void SetupVertices
	}
}
