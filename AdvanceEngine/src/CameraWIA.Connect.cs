using System;
using System.Collections.Generic;
using WIA;

namespace AdvanceEngine
{
	/// <summary>
	/// Connection and the aperture and shutter speed setters of a WIA camera.
	/// </summary>
	internal partial class CameraWIA
	{
		/// <summary>
		/// Connects to the WIA device whose ID the camera ID holds, listens for new items, and
		/// fills the aperture and shutter speed tables from the device's properties.
		/// </summary>
		internal override bool Connect()
		{
			if (IsConnected())
				return true;
			if (string.IsNullOrEmpty(serial))
				return false;

			m_DeviceManager = new DeviceManagerClass();
			m_DeviceManager.RegisterEvent(EventID.wiaEventItemCreated, "*");
			m_DeviceManager.OnEvent += DeviceManager_OnEvent;

			m_Device = ConnectToWIADevice(cameraID);
			if (m_Device == null)
			{
				Disconnect();
				return false;
			}

			foreach (WIA.Property prop in m_Device.Properties)
			{
				if (prop.PropertyID == WIA_Property.WIA_DPC_FNUMBER)
					m_Aperture = prop;
				else if (prop.PropertyID == WIA_Property.WIA_DPC_EXPOSURE_TIME)
					m_ShutterSpeed = prop;
			}
			FillCameraProperties();
			return true;
		}

		internal bool SetAperture(string value)
		{
			return SetProperty(m_Aperture, m_UsableApertureLookup, value);
		}

		internal bool SetShutterSpeed(string value)
		{
			return SetProperty(m_ShutterSpeed, m_UsableShutterSpeedLookup, value);
		}

		/// <summary>
		/// Writes the WIA value behind a display string. A device without the property has
		/// nothing to set; a string that is not in the table fails.
		/// </summary>
		private bool SetProperty(WIA.Property property, Dictionary<string, uint> table, string value)
		{
			if (!IsConnected())
				return false;
			if (property == null)
				return true;
			uint entry;
			if (value == null || !table.TryGetValue(value, out entry))
				return false;
			object v = (int)entry;
			try
			{
				property.set_Value(ref v);
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}
	}
}
