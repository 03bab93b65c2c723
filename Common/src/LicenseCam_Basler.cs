/*
 * Writes, reads back and clears a license record kept in the five user-defined value registers of
 * Basler cameras found through Pylon's CameraFinder. LicenseCamera splits a newline-separated
 * license ID and, on the first camera that accepts every write, stores a tag plus version in
 * Value1, up to four serial characters packed into Value2, the device serial XORed with
 * CAMERA_ENCRYPT_KEY in Value3, a numeric identifier in Value4 and zero in Value5.
 * CheckCameraLicensed reads those registers back. It accepts a camera only if the upper half of
 * Value1 equals CAMERA_ID_KEY and Value3 decodes to that camera's own serial, and then rebuilds a
 * license string from the values. RemoveAllCameraLicenses zeroes all five registers. Every method
 * enumerates cameras afresh and opens and closes each one itself, so no state is carried between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Basler.Pylon;

namespace Common
{
    /// <summary>
    /// Camera licensing for Basler.
    /// 
    /// Used to decode and check licenses as its stored in the cameras.
    /// </summary>
    class LicenseCam_Basler
    {
        //The (XOR) key used to determine that the camera is licensed using 
        //the camera's serial number.

        private const uint CAMERA_ID_KEY = 0x4253; //"BS"
        /// <summary>
        /// XORed with the numeric device serial when Value3 is written and again when it is read
        /// back; XOR undoes itself, so the read restores the serial that CheckCameraLicensed
        /// compares against.
        /// </summary>
        private const uint CAMERA_ENCRYPT_KEY = 0x46533344; //"FS3D"

        /// <summary>
        /// Melraria license check URL path.
        /// </summary>
        internal const string urlPath = "http://www.melraria.com/license/check_simple_activation_code.php?id=";


        /// <summary>
        /// The number of cameras connected.
        /// </summary>
        /// <returns>0 if no cameras detected is connected or &gt; 1 if cameras are connected.</returns>
        public uint NumCamConnected()
        {
            // Enumerate sits outside the try, so an exception from it reaches the caller instead
            // of being logged.
            List<ICameraInfo> allCameraInfos = CameraFinder.Enumerate();
            uint numCams = 0;

            try
            {
                numCams = (uint)allCameraInfos.Count;
                return numCams;
            }
            catch(Exception ex) { ApplicationTracker.Log(ex.StackTrace); }

            return numCams;
        }

        /// <summary>
        /// License a connected Basler camera
        /// </summary>
        /// <param name="licenseID">the license ID to impart</param>
        /// <returns>false on failure, true otherwise</returns>
        public bool LicenseCamera(string licenseID)
        {
            // Rejects null and empty input before Substring would throw on it.
            if (licenseID == null || licenseID == "")
            {
                return false;
            }

            // The first four characters must be decimal digits, for example "0012" gives 12. Input
            // shorter than four characters or with non-digits there throws, and nothing here
            // catches it.
            uint ver_val = Convert.ToUInt32(licenseID.Substring(0, 4));
            string blockMsg = licenseID.Substring(4);
            // Trailing spaces are stripped so that a remainder made only of padding counts as
            // empty.
            blockMsg = blockMsg.TrimEnd(' ');

            if (string.IsNullOrEmpty(blockMsg))
            {
                return Report.Error();
            }

            // At least seven newline-separated parts are required, because elements 0 to 6 are
            // indexed below and fewer parts throw. An empty part, such as one produced by two
            // adjacent newlines or a trailing newline, rejects the whole ID.
            string[] licenseParts = blockMsg.Split('\n');

            foreach (string part in licenseParts)
            {
                if (string.IsNullOrEmpty(part))
                {
                    return false;
                }
            }

            string serialNumber = licenseParts[0];
            string byteIdentifier = licenseParts[1];
            string csv = licenseParts[2];
            string encrypted_csv = licenseParts[3];
            string spare = licenseParts[4];
            string user_model_version = licenseParts[5];
            string dep_id = licenseParts[6];

            List<ICameraInfo> allCameraInfos = CameraFinder.Enumerate();


            //validate the user with the camera's serial number
            int numCams = allCameraInfos.Count;
            bool bLicenseFlashed = false;

            // The loop ends after the first camera that completes all writes. A camera that throws
            // is closed and the next one is tried.
            for (int i = 0; !bLicenseFlashed && i < numCams; i++)
            {
                ICameraInfo info = allCameraInfos[i];
                Camera camera = new Camera(info);
                try
                {
                    camera.Open();
                    // The upper 16 bits carry the same tag that CheckCameraLicensed compares with
                    // CAMERA_ID_KEY, and the lower 16 bits carry ver_val. For example, ver_val 12
                    // gives 0x4253000C. A ver_val above 0xFFFF would spill into the tag bits.
                    uint ver_num = 0x42530000;
                    ver_num |= ver_val;

                    camera.Parameters[PLCamera.UserDefinedValueSelector].SetValue(PLCamera.UserDefinedValueSelector.Value1);
                    // The bool returned by TrySetValue is not checked, so bLicenseFlashed reflects
                    // only that no exception was thrown.
                    camera.Parameters[PLCamera.UserDefinedValue].TrySetValue((int)ver_num);

                    uint sernum_8bytes = 0;

                    // Only the first four characters are kept, one byte each, because four bytes
                    // fill the 32-bit register.
                    char[] sn;
                    if (serialNumber.Length > 4)
                    {
                        sn = serialNumber.Substring(0, 4).ToArray();
                    }
                    else
                    {
                        sn = serialNumber.ToArray();
                    }

                    // Packs the characters big-endian into one uint. "AB12" becomes 0x41423132,
                    // and a shorter serial such as "AB" becomes 0x00004142. A character above 0xFF
                    // overlaps its neighbour.
                    for (int z = 0; z < sn.Length; z++)
                    {
                        sernum_8bytes += sn[z];
                        // Breaking before the last shift keeps the final character in the low byte
                        // instead of shifting it out one place.
                        if (z == sn.Length - 1)
                        {
                            break;
                        }
                        sernum_8bytes <<= 8;
                    }

                    camera.Parameters[PLCamera.UserDefinedValueSelector].SetValue(PLCamera.UserDefinedValueSelector.Value2);
                    camera.Parameters[PLCamera.UserDefinedValue].TrySetValue((int)sernum_8bytes);

                    string sss = camera.Parameters[PLCamera.DeviceSerialNumber].GetValue();
                    // DeviceSerialNumber must parse as a decimal uint. A non-numeric serial
                    // throws, is swallowed below, and the next camera is tried.
                    uint csv_encrypted = uint.Parse(sss) ^ CAMERA_ENCRYPT_KEY;

                    camera.Parameters[PLCamera.UserDefinedValueSelector].SetValue(PLCamera.UserDefinedValueSelector.Value3);
                    camera.Parameters[PLCamera.UserDefinedValue].TrySetValue((int)csv_encrypted);


                    // byteIdentifier must be a decimal uint. It is stored as-is in Value4.
                    uint uvm = uint.Parse(byteIdentifier);
                    camera.Parameters[PLCamera.UserDefinedValueSelector].SetValue(PLCamera.UserDefinedValueSelector.Value4);
                    camera.Parameters[PLCamera.UserDefinedValue].TrySetValue((int)uvm);


                    uint fu = 0;
                    camera.Parameters[PLCamera.UserDefinedValueSelector].SetValue(PLCamera.UserDefinedValueSelector.Value5);
                    camera.Parameters[PLCamera.UserDefinedValue].TrySetValue(fu);

                    // Set only after every write has run, so a camera that failed partway is never
                    // reported as licensed.
                    bLicenseFlashed = true;
                }
                catch { }
                finally
                {
                    // Close runs on both the success path and the exception path, so each camera
                    // is released before the next one is opened.
                    if (camera != null)
                        camera.Close();
                }
            }

            return bLicenseFlashed;
        }

        /// <summary>
        /// Removes the custom licensing for all Basler cameras
        /// </summary>
        /// <returns>true if calls succeed, and false otherwise</returns>
        public bool RemoveAllCameraLicenses()
        {
            //search for the licensed camera
            List<ICameraInfo> allCameraInfos = CameraFinder.Enumerate();
            int numCams = allCameraInfos.Count;

            // Returns false only when no cameras are found. Otherwise it returns true even if
            // every camera threw, because those exceptions are swallowed.
            if (numCams == 0)
            {
                return false;
            }

            for (int i = 0; i < numCams; i++)
            {
                ICameraInfo info = allCameraInfos[i];
                Camera camera = new Camera(info);
                try
                {
                    camera.Open();

                    // Zeroing Value1 removes the tag, so CheckCameraLicensed skips this camera
                    // from then on.
                    camera.Parameters[PLCamera.UserDefinedValueSelector].SetValue(PLCamera.UserDefinedValueSelector.Value1);
                    camera.Parameters[PLCamera.UserDefinedValue].TrySetValue(0);

                    camera.Parameters[PLCamera.UserDefinedValueSelector].SetValue(PLCamera.UserDefinedValueSelector.Value2);
                    camera.Parameters[PLCamera.UserDefinedValue].TrySetValue(0);

                    camera.Parameters[PLCamera.UserDefinedValueSelector].SetValue(PLCamera.UserDefinedValueSelector.Value3);
                    camera.Parameters[PLCamera.UserDefinedValue].TrySetValue(0);

                    camera.Parameters[PLCamera.UserDefinedValueSelector].SetValue(PLCamera.UserDefinedValueSelector.Value4);
                    camera.Parameters[PLCamera.UserDefinedValue].TrySetValue(0);

                    camera.Parameters[PLCamera.UserDefinedValueSelector].SetValue(PLCamera.UserDefinedValueSelector.Value5);
                    camera.Parameters[PLCamera.UserDefinedValue].TrySetValue(0);
                }
                catch { }
                finally
                {
                    if (camera != null)
                        camera.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Checks to see if any connected camera is configured for Melraria
        /// </summary>
        /// <param name="aCameraIndex">the index of the camera connected with a license</param>
        /// <param name="licenseID">the license ID present</param>
        /// <returns>true if a licensed camera was found, otherwise false</returns>
        public bool CheckCameraLicensed(out uint aCameraIndex, out string licenseID)
        {
            licenseID = null;
            aCameraIndex = 0;

            //search for the licensed camera
            List<ICameraInfo> allCameraInfos = CameraFinder.Enumerate();

            //validate the user with the camera's serial number
            int numCams = allCameraInfos.Count;

            if (numCams == 0)
            {
                return false;
            }

            for (int i = 0; i < numCams; i++)
            {
                // A fresh buffer for each camera keeps values from a previous camera out of this
                // one's reading.
                uint[] myread = new uint[5];
                ICameraInfo info = allCameraInfos[i];
                Camera camera = new Camera(info);
                try
                {
                    camera.Open();

                    camera.Parameters[PLCamera.UserDefinedValueSelector].SetValue(PLCamera.UserDefinedValueSelector.Value1);
                    // GetValue returns a long. Casting to uint keeps the low 32 bits, so values
                    // that were written through an (int) cast, including negative ones, come back
                    // as the original uint.
                    myread[0] = (uint)(camera.Parameters[PLCamera.UserDefinedValue].GetValue());
                    // Splits the value into the tag (upper 16 bits) and the version (lower 16
                    // bits), mirroring how LicenseCamera built it.
                    uint ver_num = myread[0] >> 16;
                    uint ver_val = myread[0] & 0x0000FFFF;

                    if (ver_num != CAMERA_ID_KEY)
                    {
                        // continue inside the try still runs the finally block, so skipped cameras
                        // are closed too.
                        continue;
                    }

                    camera.Parameters[PLCamera.UserDefinedValueSelector].SetValue(PLCamera.UserDefinedValueSelector.Value2);
                    myread[1] = (uint)(camera.Parameters[PLCamera.UserDefinedValue].GetValue());

                    camera.Parameters[PLCamera.UserDefinedValueSelector].SetValue(PLCamera.UserDefinedValueSelector.Value3);
                    myread[2] = (uint)(camera.Parameters[PLCamera.UserDefinedValue].GetValue());

                    camera.Parameters[PLCamera.UserDefinedValueSelector].SetValue(PLCamera.UserDefinedValueSelector.Value4);
                    myread[3] = (uint)(camera.Parameters[PLCamera.UserDefinedValue].GetValue());

                    camera.Parameters[PLCamera.UserDefinedValueSelector].SetValue(PLCamera.UserDefinedValueSelector.Value5);
                    myread[4] = (uint)(camera.Parameters[PLCamera.UserDefinedValue].GetValue());

                    // Zero-pads the version to four digits, for example 12 gives "0012", which
                    // matches the prefix that LicenseCamera parses.
                    string verIndexStr = string.Format("{0:D4}", ver_val); //1
                    // BitConverter gives bytes in machine order. Reversing them on a little-endian
                    // machine restores the big-endian packing, so 0x00004142 becomes 00 00 41 42.
                    byte[] nnnn = BitConverter.GetBytes(myread[1]);
                    Array.Reverse(nnnn);
                    string serialPart1 = System.Text.Encoding.Default.GetString(nnnn);
                    // Strips the leading NULs left by a serial shorter than four characters, so
                    // the example above yields "AB".
                    serialPart1 = serialPart1.Trim(new char[] { '\0' }) + "\n"; //2

                    string serialPart2 = "000000000" + "\n"; //3

                    var version = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
                    // Built from the entry assembly's major version padded to four digits. Major 3
                    // gives "0003" followed by the fixed zeros.
                    string firmversion = version.Major.ToString().PadLeft(4, '0')  + "000000000000" + "\n"; //4

                    string cameraControler = version.Minor.ToString().PadLeft(4, '0') + "025502550255" + "\n"; //5
                    string depID = "09" + "\n"; //6
                    string reserveprop = "0F111111111111111" + "\n"; //7

                    // Undoes the XOR applied in LicenseCamera to recover the serial that was
                    // stored.
                    uint csv_encrypted = myread[2] ^ CAMERA_ENCRYPT_KEY;
                    string cameraSN = csv_encrypted.ToString();
                    string cameraSN_verify = "Basler-" + cameraSN; //8

                    // Matches only if the decoded number, written in plain decimal, equals the
                    // serial string exactly. Values copied from another camera therefore fail
                    // here, and so does a serial string with leading zeros.
                    if ((cameraSN == camera.Parameters[PLCamera.DeviceSerialNumber].GetValue()))
                    {
                        aCameraIndex = (uint)i;
                        // The fields are joined in fixed order after the four-digit prefix, with a
                        // newline after each field except the last.
                        licenseID = verIndexStr + serialPart1 + serialPart2 + firmversion + cameraControler + depID + reserveprop + cameraSN_verify; 
                        return true;
                    }
                }
                catch { }
                finally
                {
                    if (camera != null)
                        camera.Close();
                }
            }

            return false;
        }

        /// <summary>
        /// True when enumeration finds at least one Basler camera.
        /// </summary>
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
    }
}
