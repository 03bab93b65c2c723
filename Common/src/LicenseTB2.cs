/*
 * Licenses trigger boxes reached through SBSDKNet by storing an encrypted file named "license" on
 * the device. LicenseTriggerBox prefixes the license ID with FLASH_ID_KEY in decimal and a '#'. It
 * encrypts that text with StringCipher, using as passphrase the decimal string of FLASH_ID_KEY XOR
 * the device serial, and uploads the Base64 result as UTF-8 bytes. CheckTB2Licensed downloads the
 * file, decrypts it with the same serial-derived passphrase, and accepts it when the text before
 * '#' equals the key. Each device is connected, used and disconnected within one loop pass, and no
 * state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Common
{
    /// <summary>
    /// Trigger box licensing.
    /// 
    /// Used to decode and check licenses as its stored in the trigger boxes.
    /// </summary>
    class LicenseTB2
    {
        //The (XOR) key used to determine that the device is licensed using 
        //the device's serial number.
        private const uint FLASH_ID_KEY = 0x54524258; //"XBRT"

        /// <summary>
        /// Melraria license check URL path.
        /// </summary>
        internal const string urlPath = "http://www.melraria.com/license/check_simple_activation_code.php?id=";

        //
        // FLIR Camera Register Offsets and Masks
        //
        internal const uint REGISTER_DATA_FLASH = 0x1240; // 0x490 * 4 bytes = 0x1240
        internal const uint REGISTER_DATA_FLASH_OFFSET = 0x1244; // 0x491 * 4 bytes = 0x1244
        internal const uint REGISTER_SOFTWARE_TRIGGER = 0x062c;  // 0x18b * 4 bytes = 0x62c
        internal const uint REGISTER_CAMERA_POWER = 0x0610;  // 0x184 * 4 bytes = 0x610
        internal const uint REGISTER_WHITE_BALANCE = 0x080c;  // 0x203 * 4 bytes = 0x80c
        internal const uint REGISTER_IMAGE_RETRANSMIT = 0x0634;  // 0x18d * 4 bytes = 0x634
        internal const uint REGISTER_ONE_SHOT = 0x061c;  // 0x187 * 4 bytes = 0x61c
        internal const uint REGISTER_ISO = 0x0614;  // 0x185 * 4 bytes = 0x614

        /// <summary>
        /// The number of trigger boxes connected.
        /// </summary>
        /// <returns>0 if no devices detected is connected or &gt; 1 if devices are connected.</returns>
        public int NumTB2Connected()
        {
            int dev_count = 0;

            try
            {
                // Any exception from the device query results in a count of 0.
                List<SBSDKNet.SBDeviceInfo> deviceInfos = SBSDKNet.SB.getDeviceList(SBSDKNet.SBScannerType.SBScannerTypeRTK5);
                dev_count = deviceInfos.Count;
                return dev_count;
            }
            catch { }

            return dev_count;
        }

        /// <summary>
        /// License a connected trigger box
        /// </summary>
        /// <param name="licenseID">the license ID to impart</param>
        /// <returns>false on failure, true otherwise</returns>
        public bool LicenseTriggerBox(string licenseID)
        {
            if (licenseID == null || licenseID == "")
            {
                return false;
            }

            int dev_count = NumTB2Connected();
            bool bLicenseFlashed = false;

            // The loop stops after the first device whose upload succeeds.
            for (int i = 0; !bLicenseFlashed && i<dev_count; i++)
            {
                // The list is fetched again on each pass, and index i assumes it is in the same
                // order as the list that was counted.
                List<SBSDKNet.SBDeviceInfo> deviceInfos = SBSDKNet.SB.getDeviceList(SBSDKNet.SBScannerType.SBScannerTypeRTK5);

                SBSDKNet.SB sb = new SBSDKNet.SB();

                // A device that refuses the connection is skipped.
                if (sb.connectDevice(deviceInfos[i].ip))
                {
                    int TB2_SN = 0;
                    sb.getSerial(ref TB2_SN);

                    // The serial is XORed as an int and cast to uint. Its decimal string becomes
                    // the passphrase, so the file can be read back only with the same device's
                    // serial.
                    uint tmp_key = (uint)(FLASH_ID_KEY ^ TB2_SN);

                    // For license ID "ABC", the plaintext is the decimal form of FLASH_ID_KEY
                    // followed by "#ABC".
                    string licenseBlock = FLASH_ID_KEY.ToString() + "#" + licenseID;
                    string encryptedData = Common.StringCipher.Encrypt(licenseBlock, tmp_key.ToString());
                    string decryptedData = Common.StringCipher.Decrypt(encryptedData, tmp_key.ToString());

                    char[] licenseBufferChars = encryptedData.ToArray();
                    // Base64 output is pure ASCII, so the UTF-8 byte count equals the character
                    // count.
                    byte[] licenseBufferUints = Encoding.UTF8.GetBytes(licenseBufferChars);

                    // The success flag comes from the upload result, and the device is
                    // disconnected either way.
                    bLicenseFlashed = sb.uploadFile("license", licenseBufferUints.Length, licenseBufferUints);
					sb.disconnect();
                }
            }

            return bLicenseFlashed;
        }

        /// <summary>
        /// Checks to see if any connected trigger box is configured for Melraria
        /// </summary>
        /// <param name="aDevIndex">the index of the device connected with a license</param>
        /// <param name="aLicenseBlock">the license block</param>
        /// <returns>true if a licensed device was found, otherwise false</returns>
        public bool CheckTB2Licensed(out int aDevIndex, out string aLicenseBlock)
        {
			aLicenseBlock = "";
            aDevIndex = 0;

            List<SBSDKNet.SBDeviceInfo> deviceInfos = new List<SBSDKNet.SBDeviceInfo>();
            deviceInfos = SBSDKNet.SB.getDeviceList(SBSDKNet.SBScannerType.SBScannerTypeRTK5);
            
            int dev_count = deviceInfos.Count();

            if (dev_count == 0)
            {
                return false;
            }

            for (int i = 0; i < dev_count; i++)
            {
                SBSDKNet.SB sb = new SBSDKNet.SB();
                
                if (sb.connectDevice(deviceInfos[i].ip))
                {
                    List<SBSDKNet.SBFileInfo> infos = new List<SBSDKNet.SBFileInfo>();
                    sb.getSavedFileList(ref infos);

                    int fileIndex = -1;
                    for (int j = 0; j < infos.Count; j++)
                    {
                        if (infos[j].name.Equals("license"))
                        {
                            fileIndex = j;
                            break;
                        }
                    }

                    // The first connected device without a license file ends the whole search with
                    // false, and later devices are not examined.
                    if (fileIndex == -1)
                    {
						sb.disconnect();
                        return false;
                    }

                    try
                    {
                        int TB2_SN = 0;
                        sb.getSerial(ref TB2_SN);

                        uint tmp_key = (uint)(FLASH_ID_KEY ^ TB2_SN); //encrypted by serial number

                        // The buffer size comes from the device's file list, so the whole stored
                        // file is read in one call.
                        byte[] buffer = new byte[infos[fileIndex].size];
                        sb.downloadFile(infos[fileIndex].name, infos[fileIndex].size, buffer);
                        string strPara = System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length);

                        // Invalid Base64, or a passphrase from a different serial, makes Decrypt
                        // throw. The empty catch below then moves on to the next device.
                        string strMsg = Common.StringCipher.Decrypt(strPara, tmp_key.ToString());

                        // Only the text between the first and second '#' is returned, so a license
                        // ID that contains '#' comes back shortened.
                        string[] split = strMsg.Split('#');

                        if (split.Count() < 2)
                        {
							sb.disconnect();
                            return false;
                        }

                        // The prefix must equal the key's decimal string, the same form
                        // LicenseTriggerBox wrote.
                        if (split[0].Equals(FLASH_ID_KEY.ToString()))
                        {
                            aLicenseBlock = split[1];
							aDevIndex = i;
							
							sb.disconnect();
                            return true;
                        }
                    }
                    catch { }
                }
            }

            return false;
        }

        /// <summary>
        /// True when the device query finds at least one trigger box.
        /// </summary>
        public bool CheckDeviceConnected()
        {
            // Get the number of devices connected…
            int numDev = 0;

            numDev = NumTB2Connected();

            if (numDev == 0)
            {
                return false;
            }

            return true;
        }    
    }
}
