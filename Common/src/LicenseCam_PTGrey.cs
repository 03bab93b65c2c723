/*
 * Stores a license string in the data flash of FlyCapture2 cameras, laid out downward from the end
 * of the flash region. FlashStartOffset computes that end as the flash base address plus page
 * count times page size. The word just below the end holds FLASH_ID_KEY XOR the camera serial, the
 * word below that holds the license size in bytes, and the license sits below both with one 32-bit
 * word per character. NumCamConnected replaces the shared busManager, and every other method
 * resolves camera indices through it, so a count must be taken before any index is used.
 * LicenseCamera and CheckCameraLicensed write and read the same layout, while
 * RemoveAllCameraLicenses overwrites only the key word.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    /// <summary>
    /// Camera licensing for Point Grey/FLIR.
    /// 
    /// Used to decode and check licenses as its stored in the cameras.
    /// </summary>
    class LicenseCam_PTGrey
    {
        //The (XOR) key used to determine that the camera is licensed using 
        //the camera's serial number.
        private const uint FLASH_ID_KEY = 0x22222222;
        /// <summary>
        /// Written over the key word to remove a license. It is also treated as an empty size value
        /// when reading.
        /// </summary>
        private const uint FLASH_ID_KEY_NULL = 0xFFFFFFFF;

        /// <summary>
        /// Melraria license check URL path.
        /// </summary>
        internal const string urlPath = "http://www.melraria.com/license/check_simple_activation_code.php?id=";

        //
        // FLIR Camera Register Offsets and Masks
        //
        internal const uint REGISTER_DATA_FLASH = 0x1240; // 0x490 * 4 bytes = 0x1240
        /// <summary>
        /// The register holds a quadlet offset, which FlashStartOffset multiplies by 4 to get a
        /// byte offset.
        /// </summary>
        internal const uint REGISTER_DATA_FLASH_OFFSET = 0x1244; // 0x491 * 4 bytes = 0x1244
        internal const uint REGISTER_SOFTWARE_TRIGGER = 0x062c;  // 0x18b * 4 bytes = 0x62c
        internal const uint REGISTER_CAMERA_POWER = 0x0610;  // 0x184 * 4 bytes = 0x610
        internal const uint REGISTER_WHITE_BALANCE = 0x080c;  // 0x203 * 4 bytes = 0x80c
        internal const uint REGISTER_IMAGE_RETRANSMIT = 0x0634;  // 0x18d * 4 bytes = 0x634
        internal const uint REGISTER_ONE_SHOT = 0x061c;  // 0x187 * 4 bytes = 0x61c
        internal const uint REGISTER_ISO = 0x0614;  // 0x185 * 4 bytes = 0x614

        // Manager object which holds fresh lists of cameras.
        private FlyCapture2Managed.ManagedBusManager busManager = null;


        /// <summary>
        /// The number of cameras connected.
        /// </summary>
        /// <returns>0 if no cameras detected is connected or &gt; 1 if cameras are connected.</returns>
        public uint NumCamConnected()
        {
            // A new bus manager is created on every call. The public methods below call this
            // first, so the indices they pass to GetCameraFromIndex refer to the same list that
            // was counted.
            busManager = new FlyCapture2Managed.ManagedBusManager();
            uint numCams = 0;

            try
            {
                // Any exception from the bus manager results in a count of 0.
                numCams = busManager.GetNumOfCameras();
                return numCams;
            }
            catch { }

            return numCams;
        }

        /// <summary>
        /// License a connected point grey/FLIR camera
        /// </summary>
        /// <param name="licenseID">the license ID to impart, use null to clear the license</param>
        /// <returns>false on failure, true otherwise</returns>
        public bool LicenseCamera(string licenseID)
        {
            if (licenseID == null || licenseID == "")
            {
                return false;
            }

            uint numCams = NumCamConnected();
            bool bLicenseFlashed = false;

            // The increment expression sets bLicenseFlashed to true, so the body runs at most
            // once, for camera 0. The method returns true whenever a camera is present and the
            // writes did not throw. Those writes are not wrapped in a try, so their exceptions
            // reach the caller.
            for (uint i = 0; !bLicenseFlashed && i < numCams; bLicenseFlashed = true, i++)
            {
                FlyCapture2Managed.ManagedCamera cam = new FlyCapture2Managed.ManagedCamera();
                cam.Connect(busManager.GetCameraFromIndex(i));

                if (!IsDataFlashSupported(cam))
                {
                    return false;
                }

                uint flashStartOffset;
                // The bool result is not checked. If the test read fails, the offset stays 0 and
                // the unsigned subtractions below wrap around.
                FlashStartOffset(i, out flashStartOffset);

                // Array.CopyTo widens each char into its own uint, so the license takes 4 bytes
                // per character. For example, "AB12" becomes 4 words, or 16 bytes.
                char[] licenseIDChars = licenseID.ToArray();
                uint[] licenseIDUints = new uint[licenseIDChars.Length];
                licenseIDChars.CopyTo(licenseIDUints, 0);
                UInt32 licenseSize = (uint)licenseIDUints.Length * 4;

                // Places the license directly below the 8-byte size and key header. With the flash
                // ending at 0x2000 and 16 bytes of license, the write starts at 0x1FE8.
                UInt32 writeOffset = flashStartOffset 
                                   - 8
                                   - licenseSize;

                cam.WriteRegisterBlock((ushort)FlyCapture2Managed.ControlMemory.CONFIGROM_BASE_ADDRESS_HI, writeOffset, licenseIDUints);

                //write the license key as used for configRom identification
                FlyCapture2Managed.CameraInfo camInfo = cam.GetCameraInfo();
                uint[] licenseKeyBuffer = new uint[2];
                // The size is stored in bytes. CheckCameraLicensed divides it by 4 to size its
                // read buffer.
                licenseKeyBuffer[0] = licenseSize;
                // Tying the key to the serial number means the check succeeds only on the camera
                // that was written.
                licenseKeyBuffer[1] = FLASH_ID_KEY ^ camInfo.serialNumber;

                writeOffset = flashStartOffset 
                            - 8;

                cam.WriteRegisterBlock((ushort)FlyCapture2Managed.ControlMemory.CONFIGROM_BASE_ADDRESS_HI, writeOffset, licenseKeyBuffer);
            }

            return bLicenseFlashed;
        }

        /// <summary>
        /// Removes the custom licensing for all point grey cameras
        /// </summary>
        /// <returns>true if calls succeed, and false otherwise</returns>
        public bool RemoveAllCameraLicenses()
        {
            uint numCams = NumCamConnected();

            if (numCams == 0)
            {
                return false;
            }

            for (uint i = 0; i < numCams; i++)
            {
                FlyCapture2Managed.ManagedCamera cam = new FlyCapture2Managed.ManagedCamera();
                cam.Connect(busManager.GetCameraFromIndex(i));

                if (!IsDataFlashSupported(cam))
                {
                    // A camera without data flash ends the whole pass with false, and cameras
                    // after it are left untouched.
                    return false;
                }

                uint flashStartOffset;
                FlashStartOffset(i, out flashStartOffset);

                // Only the key word is overwritten. The size word and the license words stay in
                // flash, but the key check no longer matches.
                uint readOffset = flashStartOffset 
                                - 4;
                uint[] licenseKeyBuffer = new uint[1];

                cam.ReadRegisterBlock((ushort)FlyCapture2Managed.ControlMemory.CONFIGROM_BASE_ADDRESS_HI, readOffset, licenseKeyBuffer);

                licenseKeyBuffer[0] = FLASH_ID_KEY_NULL;

                cam.WriteRegisterBlock((ushort)FlyCapture2Managed.ControlMemory.CONFIGROM_BASE_ADDRESS_HI, readOffset, licenseKeyBuffer);
            }

            return true;
        }

        /// <summary>
        /// Checks to see if any connected camera is configured for Melraria
        /// </summary>
        /// <param name="aCameraIndex">the index of the camera connected with a license</param>
        /// <param name="aLicenseBlock">the license key present</param>
        /// <returns>true if a licensed camera was found, otherwise false</returns>
        public bool CheckCameraLicensed(out uint aCameraIndex, out string aLicenseBlock)
        {
            aLicenseBlock = null;
            aCameraIndex = 0;

            // Get the number of cameras connected…
            uint numCams = NumCamConnected();

            if (numCams == 0)
            {
                return false;
            }

            for (uint i = 0; i < numCams; i++)
            {
                FlyCapture2Managed.ManagedCamera cam = new FlyCapture2Managed.ManagedCamera();
                cam.Connect(busManager.GetCameraFromIndex(i));
                FlyCapture2Managed.CameraInfo camInfo = cam.GetCameraInfo();
                
                if (IsDataFlashSupported(cam))
                {
                    uint flashStartOffset;
                    FlashStartOffset(i, out flashStartOffset);

                    // Reads the key word first and goes on to the size and license only when the
                    // key matches this camera.
                    uint readOffset = flashStartOffset - 4;
                    uint[] licenseKeyBuffer = new uint[1];

                    cam.ReadRegisterBlock((ushort)FlyCapture2Managed.ControlMemory.CONFIGROM_BASE_ADDRESS_HI, readOffset, licenseKeyBuffer);

                    // A key that does not match, or one cleared to FLASH_ID_KEY_NULL, makes the
                    // loop move on to the next camera.
                    if (licenseKeyBuffer[0] == (FLASH_ID_KEY ^ camInfo.serialNumber))
                    {
                        // valid license key found, recover the license ID
                        uint[] sizeBuffer = new uint[1];
                        ushort registerHigh = (ushort)FlyCapture2Managed.ControlMemory.CONFIGROM_BASE_ADDRESS_HI;
                        uint registerLow = flashStartOffset - 8;

                        cam.ReadRegisterBlock(registerHigh, registerLow, sizeBuffer);

                        // A size of 0 or all ones means no license was stored.
                        if (sizeBuffer[0] != 0 && sizeBuffer[0] != FLASH_ID_KEY_NULL)
                        {
                            // Integer division drops any bytes beyond a multiple of 4.
                            uint[] licenseBuffer = new uint[sizeBuffer[0] / 4];
                            uint licenseBlockByteSize = sizeBuffer[0];

                            registerHigh = (ushort)FlyCapture2Managed.ControlMemory.CONFIGROM_BASE_ADDRESS_HI;
                            // Mirrors the offset used by LicenseCamera: the end of flash minus the
                            // 8-byte header minus the stored size.
                            registerLow = flashStartOffset - (8 + licenseBlockByteSize);

                            cam.ReadRegisterBlock(registerHigh, registerLow, licenseBuffer);

                            char[] licenseBufferChars = new char[licenseBuffer.Length];
                            for (int idx = 0; idx < licenseBuffer.Length; idx++)
                            {
                                // Each word becomes one char. Convert.ToChar throws
                                // OverflowException for values above 0xFFFF, such as unwritten
                                // flash, and nothing here catches it.
                                licenseBufferChars[idx] = Convert.ToChar(licenseBuffer[idx]);
                            }

                            string licenseBlock = new string(licenseBufferChars);

                            if (licenseKeyBuffer[0] == (FLASH_ID_KEY ^ camInfo.serialNumber))
                            {
                                aLicenseBlock = licenseBlock;
                                aCameraIndex = i;
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        public bool CheckCameraConnected()
        {
            // Get the number of cameras connected…
            uint numCams = 0;

            numCams = NumCamConnected();

            if (numCams == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Retrieves the start of the onboard flash memory.
        /// </summary>
        /// <param name="CamIndex">the index of camera to inspect</param>
        /// <param name="flashStartOffset">the offset to the first occurance of flash memory</param>
        /// <returns>true if the cam index is valid, false otherwise</returns>
        private bool FlashStartOffset(uint CamIndex, out uint flashStartOffset)
        {
            flashStartOffset = 0;
            FlyCapture2Managed.ManagedCamera cam = new FlyCapture2Managed.ManagedCamera();
            cam.Connect(busManager.GetCameraFromIndex(CamIndex));

            //! Get size of data flash
            uint flashPageSize = GetDataPageSize(cam);
            uint flashNumPages = GetDataNumPages(cam);
            uint flashAddress = 0;

            //! Get address of data flash
            flashAddress = cam.ReadRegister(REGISTER_DATA_FLASH_OFFSET);

            // A register value of 0x100, for example, puts the flash base 0x400 bytes past
            // CONFIGROM_CSR_ADDRESS_RANGE.
            uint start_offset = FlyCapture2Managed.ControlMemory.CONFIGROM_CSR_ADDRESS_RANGE + (flashAddress * 4);

            uint[] buffer = new uint[2];

            try
            {
                // The two words read here are not used. The read only probes the address, and if
                // it throws the method returns false with the offset left at 0.
                cam.ReadRegisterBlock((ushort)FlyCapture2Managed.ControlMemory.CONFIGROM_BASE_ADDRESS_HI, start_offset, buffer);
            }
            catch
            {
                return false;
            }

            // The end of the flash region, from which all license offsets are counted downward.
            flashStartOffset = start_offset + flashNumPages * flashPageSize;
            
            return true;
        }

        /// <summary>
        /// Whether the flash page is supported or not.
        /// </summary>
        /// <param name="cam">camera to inspect</param>
        /// <returns>true if supported, false otherwise</returns>
        private bool IsDataFlashSupported(FlyCapture2Managed.ManagedCamera cam)
        {
            // A null camera counts as unsupported.
            if (cam == null)
            {
                return false;
            }

            try
            {
                uint data = cam.ReadRegister(REGISTER_DATA_FLASH);
                // Bit 31 of the data flash register is the presence flag tested here.
                return !((data & 0x80000000) == 0);
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Returns the flash size of a flash page.
        /// </summary>
        /// <param name="cam">the camera to inspect</param>
        /// <returns>how many bytes in a flash page</returns>
        private uint GetDataFlashSize(FlyCapture2Managed.ManagedCamera cam)
        {
            // The product of page size and page count, the same span that FlashStartOffset adds to
            // the flash base.
            return GetDataPageSize(cam) * GetDataNumPages(cam);
        }

        /// <summary>
        /// How many bytes are in a flash page.
        /// </summary>
        /// <param name="cam">camera to inspect</param>
        /// <returns>the number of bytes in a flash page</returns>
        private uint GetDataPageSize(FlyCapture2Managed.ManagedCamera cam)
        {
            if (cam == null)
            {
                return 0;
            }

            uint data;
            try
            {
                data = cam.ReadRegister(REGISTER_DATA_FLASH);
            }
            catch (FlyCapture2Managed.FC2Exception ex)
            {
                ex.ToString();
                return 0;
            }

            // Bits 12 to 23 hold a power of two for the page size. A field value of 8 gives 256
            // bytes.
            double powerOfData = Convert.ToDouble((data & 0x00FFF000) >> 12);

            return (uint)Math.Pow(2, powerOfData);
        }

        /// <summary>
        /// How many pages are allocated to flash memory
        /// </summary>
        /// <param name="cam">camera to inspect</param>
        /// <returns>the number of flask pages</returns>
        private uint GetDataNumPages(FlyCapture2Managed.ManagedCamera cam)
        {
            if (cam == null)
            {
                return 0;
            }

            uint data;
            try
            {
                data = cam.ReadRegister(REGISTER_DATA_FLASH);
            }
            catch (FlyCapture2Managed.FC2Exception ex)
            {
                ex.ToString();
                return 0;
            }

            // Bits 0 to 11 hold a power of two for the page count. A field value of 4 gives 16
            // pages.
            double powerOfData = Convert.ToDouble(data & 0x00000FFF);

            return (uint)Math.Pow(2, powerOfData);
        }
    }
}
