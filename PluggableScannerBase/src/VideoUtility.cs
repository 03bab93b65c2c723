/*
 * Copies camera frames between GDI+ bitmaps, decorates a live-view bitmap, and runs one background
 * capture thread per scanner camera. VideoWorker's thread polls a volatile state value. When
 * UpdateVideo sets it to Waiting, the thread asks the scanner for a frame in threadImage and then
 * sets Ready or Failed. The next UpdateVideo copies a Ready frame into outputImage with CopyBitmap
 * and sets Waiting again. That state value is the only coordination for threadImage between the
 * two threads. DrawImageOverlay draws a frame into a 32-bit ARGB bitmap and, depending on
 * application settings, repaints clipped pixels and adds a centre crosshair.
 */
using Common;
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace PluggableScannerBase
{
    public static class VideoUtility
    {
        public static void CopyBitmap(Bitmap source, Bitmap dest)
        {
            BitmapData sourceData = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly, source.PixelFormat);
            BitmapData destData = dest.LockBits(new Rectangle(0, 0, dest.Width, dest.Height), ImageLockMode.ReadWrite, dest.PixelFormat);

            // Copies the whole locked source buffer, so dest must have the same stride and height.
            // For example, 640x480 at 24 bpp has a stride of 1920, giving 921,600 bytes.
            int numBytes = sourceData.Stride * sourceData.Height;
            try
            {
                Utility.CopyMemory(destData.Scan0, sourceData.Scan0, numBytes);
            }
            catch (Exception) { }
            finally
            {
                dest.UnlockBits(destData);
                source.UnlockBits(sourceData);
            }
            // The raw copy moves only index bytes, so for indexed formats the colour table must be
            // copied as well.
            if (dest.PixelFormat == PixelFormat.Format8bppIndexed ||
                dest.PixelFormat == PixelFormat.Format4bppIndexed ||
                dest.PixelFormat == PixelFormat.Format1bppIndexed ||
                dest.PixelFormat == PixelFormat.Indexed)
            {
                dest.Palette = source.Palette;
            }
        }

        public static void DrawImageOverlay(Bitmap srcBmp, ref Bitmap dstBmp)
        {
            if (srcBmp == null)
                return;

            int width = srcBmp.Width;
            int height = srcBmp.Height;
            if (dstBmp != null)
            {
                // Reuses the caller's bitmap only when its size matches and it is 32-bit ARGB.
                // Otherwise it is disposed, and through ref the caller receives the replacement.
                if ((dstBmp.Width != width) || (dstBmp.Height != height) || dstBmp.PixelFormat != PixelFormat.Format32bppArgb)
                {
                    dstBmp.Dispose();
                    dstBmp = null;
                }
            }
            if (dstBmp == null)
            {
                dstBmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                // DrawImage at a point scales by DPI, so matching the source resolution keeps the
                // frame at its pixel size.
                dstBmp.SetResolution(srcBmp.HorizontalResolution, srcBmp.VerticalResolution);
            }

            using (Graphics g = Graphics.FromImage(dstBmp))
            {
                g.DrawImage(srcBmp, 0, 0);
            }

            if (PluggableScannerBase.Properties.Settings.Default.Cameras_LiveView_ShowBlownHighlight)
            {
                RenderBlownHighlights(dstBmp);
            }
            if (PluggableScannerBase.Properties.Settings.Default.Cameras_LiveView_ShowCrosshair)
            {
                int mid_x = width / 2;
                int mid_y = height / 2;
                using (Graphics g = Graphics.FromImage(dstBmp))
                {
                    DrawCrosshair(g, new Point(mid_x, mid_y), width, height, 1f);
                }
            }
        }

        public static unsafe void RenderBlownHighlights(Bitmap bmp)
        {
            int i, j;

            if (bmp == null)
                return;

            if (bmp.PixelFormat != PixelFormat.Format32bppArgb)
                return;

            Color color = PluggableScannerBase.Properties.Settings.Default.Cameras_LiveView_HighlightOverColor;
            uint colorOver = (uint)color.ToArgb();
            color = PluggableScannerBase.Properties.Settings.Default.Cameras_LiveView_HighlightUnderColor;
            uint colorUnder = (uint)color.ToArgb();
            color = PluggableScannerBase.Properties.Settings.Default.Cameras_LiveView_HighlightOverLimit;
            // The alpha byte is masked off. Each channel is then compared within its own byte of
            // the 0xAARRGGBB value, where the low byte is blue.
            uint colorOverLimit = ((uint)color.ToArgb()) & 0xffffff;
            uint colorUnderLimit = ((uint)PluggableScannerBase.Properties.Settings.Default.Cameras_LiveView_HighlightUnderLimit.ToArgb()) & 0xffffff;


            int width = bmp.Width;
            int height = bmp.Height;
            BitmapData bitmapData1 = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, bmp.PixelFormat);
            try
            {
                uint* imgPtr = (uint*)(void*)bitmapData1.Scan0;
                for (i = 0; i < height; i++)
                {
                    for (j = 0; j < width; j++)
                    {
                        // At 32 bpp each row is exactly width*4 bytes, so the pixel index is
                        // i*width+j.
                        int offset = i * width + j;
                        uint pix = imgPtr[offset];
                        // A pixel is replaced only if all three channels reach the limit. With an
                        // over limit of (250,250,250), the pixel (255,252,251) qualifies.
                        if (((pix & 0xff) >= (colorOverLimit & 0xff)) &&
                            ((pix & 0xff00) >= (colorOverLimit & 0xff00)) &&
                            ((pix & 0xff0000) >= (colorOverLimit & 0xff0000)))
                        {
                            imgPtr[offset] = colorOver;
                        }
                        // Tests the original pix value. Since this write comes second, the under
                        // colour wins when a pixel meets both limits.
                        if (((pix & 0xff) <= (colorUnderLimit & 0xff)) &&
                            ((pix & 0xff00) <= (colorUnderLimit & 0xff00)) &&
                            ((pix & 0xff0000) <= (colorUnderLimit & 0xff0000)))
                        {
                            imgPtr[offset] = colorUnder;
                        }
                    }
                }
            }
            finally
            {
                bmp.UnlockBits(bitmapData1);
            }
        }

        public static void DrawCrosshair(Graphics g, Point center, int lineLengthX, int lineLengthY, float lineThickness)
        {
            try
            {
                // The lines run half the given length each way from the centre. With a width of
                // 640 and centre x 320, the horizontal line spans 0 to 640. It is drawn in dark
                // red.
                int halfLengthX = lineLengthX / 2;
                int halfLengthY = lineLengthY / 2;
                Pen blackPen = new Pen(Color.FromArgb(173, 0, 0), lineThickness);
                g.DrawLine(blackPen, center.X - halfLengthX, center.Y, center.X + halfLengthX, center.Y);
                g.DrawLine(blackPen, center.X, center.Y - halfLengthY, center.X, center.Y + halfLengthY);
            }
            catch (Exception)
            {
            }
        }
    }

    public class VideoWorker
    {
        private enum ImageState
        {
            None,
            Ready,
            Waiting,
            Failed
        }

        private readonly string scannerID;
        private readonly int cameraID;

        /// <summary>
        /// Starts at None, so the thread captures nothing until the first UpdateVideo sets Waiting.
        /// That first call itself returns null.
        /// </summary>
        private volatile ImageState state;
        private volatile bool isRunning;

        private Bitmap threadImage;
        private Bitmap outputImage;
        private System.Threading.Thread videoThread;

        internal VideoWorker(string _scannerID, int _cameraID)
        {
            scannerID = _scannerID;
            cameraID = _cameraID;

            // With no such scanner, no thread starts, and UpdateVideo always returns null.
            Scanner scanner = ScannerManager.GetScannerByID(scannerID);
            if (scanner == null)
                return;

            string threadName = scannerID + "::" + cameraID;

            isRunning = true;
            videoThread = new System.Threading.Thread(new System.Threading.ThreadStart(ThreadUpdate));
            videoThread.Name = threadName;
            videoThread.IsBackground = true;
            videoThread.Start();
            // Spins until the thread reports alive, so the constructor returns only after the
            // thread has started.
            do
            {
            }
            while (!videoThread.IsAlive);
        }

        internal void ShutDown()
        {
            if (videoThread != null && videoThread.IsAlive)
            {
                isRunning = false;
                // Waits at most one second and then drops the thread reference anyway, after which
                // UpdateVideo returns null.
                videoThread.Join(1000);
                videoThread = null;
            }
        }

        private void ThreadUpdate()
        {
            while (isRunning)
            {
                if (state != ImageState.Waiting)
                {
                    System.Threading.Thread.Sleep(10);
                    continue;
                }

                try
                {
                    Scanner scanner = ScannerManager.GetScannerByID(scannerID);

                    if (threadImage != null)
                    {
                        // The previous frame is disposed before each capture, which is why
                        // UpdateVideo hands out a copy and never threadImage itself.
                        threadImage.Dispose();
                        threadImage = null;
                    }
                    if (scanner == null || !scanner.CameraExists(cameraID))
                    {
                        state = ImageState.Failed;
                        continue;
                    }
                    bool result = scanner.CaptureVideoImage(cameraID, ref threadImage);

                    // Success with an image gives Ready. Success without an image keeps Waiting,
                    // so the loop retries at once without sleeping. Failure gives Failed.
                    state = result ? ((threadImage != null) ? ImageState.Ready : ImageState.Waiting) : ImageState.Failed;
                }
                catch (Exception)
                {
                    state = ImageState.Failed;
                }
            }
        }

        internal Bitmap UpdateVideo()
        {
            if (videoThread == null || !videoThread.IsAlive)
            {
                return null;
            }

            if (state == ImageState.Waiting)
            {
                return outputImage;
            }

            if (state == ImageState.Ready && threadImage != null)
            {
                // Reallocates only when size or format changes, so repeated frames reuse one
                // bitmap that has the stride CopyBitmap needs. A caller still holding the old
                // outputImage is left with a disposed bitmap.
                if (outputImage == null ||
                    outputImage.Width != threadImage.Width ||
                    outputImage.Height != threadImage.Height ||
                    outputImage.PixelFormat != threadImage.PixelFormat)
                {
                    if (outputImage != null)
                    {
                        outputImage.Dispose();
                    }
                    outputImage = new Bitmap(threadImage.Width, threadImage.Height, threadImage.PixelFormat);
                }
                VideoUtility.CopyBitmap(threadImage, outputImage);
            }
            else if (state == ImageState.Failed && threadImage == null)
            {
                if (outputImage != null)
                {
                    outputImage.Dispose();
                }
                outputImage = null;
            }
            // Requests the next frame on every path that reaches here.
            state = ImageState.Waiting;

            return outputImage;
        }
    }
}
