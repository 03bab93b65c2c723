/*
 * Holds the application icon and splash image and registers a DevExpress skin assembly. ApplySkin
 * first reads the 7-Zip archive named by the FS3D_SKIN environment variable, if that file exists,
 * and loads the skin DLL, icon and splash from entries with the given names. A missing entry
 * leaves the current value as it is. If the archive yields no assembly, the DLL is loaded from the
 * executable's directory instead, then registered with the skin manager. Errors are passed to
 * Report.Error and not rethrown.
 */
using Common;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using Resources = Common.Resources;

namespace CommonUI
{
    public static class FS3DSkin
    {
        // Custom splashscreen and icon
        public static Icon AppIcon
        {
            get { return _CustomIcon; }
            set { _CustomIcon = value; }
        }
        /// <summary>
        /// Null until it is set directly or a skin pack supplies an icon.
        /// </summary>
        private static Icon _CustomIcon = null;
        
        public static Bitmap AppSplashScreen
        {
            get { return _CustomSplashScreen; }
            set { _CustomSplashScreen = value; }
        }
        private static Bitmap _CustomSplashScreen = null;

        // 7zip skin pack system
        public static void ApplySkin(string skinDLL, string skinIcon, string skinSplash)
        {
            using(Tracker t = new Tracker(skinDLL, skinIcon, skinSplash))
            {                
                try
                {
                    // check skin pack first
                    Assembly assembly = null; 
                    // In this inner block, archive failures are reported and control falls through
                    // to loading the DLL from the file system below.
                    try
                    {
                        string FS3DSkin = Environment.GetEnvironmentVariable("FS3D_SKIN");
                        // An unset variable gives null, which File.Exists treats as false, so the
                        // archive is skipped.
                        if(File.Exists(FS3DSkin))
                        {
                            // FileShare.ReadWrite lets other processes keep reading or writing the
                            // archive while it is open here.
                            using (FileStream fs = new FileStream(FS3DSkin, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            using (SevenZip.SevenZipExtractor extractor = new SevenZip.SevenZipExtractor(fs))
                            {
                                byte[] dll = LoadFile(extractor, skinDLL);
                                if (dll != null)
                                    assembly = Assembly.Load(dll);

                                byte[] icon = LoadFile(extractor, skinIcon);
                                if (icon != null)
                                    AppIcon = new Icon(new MemoryStream(icon));

                                byte[] splash = LoadFile(extractor, skinSplash);
                                if (splash != null)
                                    AppSplashScreen = new Bitmap(new MemoryStream(splash));
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        Report.Error(Resources.Errors.Exception, ex.Message);
                    }

                    // load skin from DLL or EXE directory...
                    if (assembly == null)
                        assembly = Assembly.LoadFile(Path.Combine(Paths.ExecutablePath(), skinDLL));

                    // apply skin from DLL/skin pack
                    DevExpress.Skins.SkinManager.Default.RegisterAssembly(assembly);
                }
                catch (Exception ex)
                {
                    // The outer catch also covers a missing DLL file and a failed registration.
                    Report.Error(Resources.Errors.Exception, ex.Message);
                }
            }
        }

        /// <summary>
        /// Looks for an exact name match among the archive entries; an absent name or a failed
        /// extraction returns null.
        /// </summary>
        static byte[] LoadFile(SevenZip.SevenZipExtractor extractor, string fileName)
        {
            if (extractor.ArchiveFileNames.Contains(fileName))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    try
                    {
                        extractor.ExtractFile(fileName, ms);
                        return ms.ToArray();
                    }
                    catch (Exception ex)
                    {
                        Report.Error(Resources.Errors.Exception, ex.Message);
                    }
                }
            }
            return null;
        }
    }
}
