/*
 * Stand-in for System.Management (WMI): Mono's assembly of that name only throws
 * NotImplementedException. Referenced instead of the framework's, it loads from the program's
 * folder and answers, from this machine, the classes that nkReg asks for: win32_logicaldisk
 * (VolumeSerialNumber, the serial of the kernel32 stand-in), Win32_NetworkAdapterConfiguration
 * (IPEnabled, MacAddress) and Win32_Processor (ProcessorId).
 */
namespace System.Management
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Net.NetworkInformation;
	using System.Runtime.InteropServices;
	using System.Text;

	public class PropertyData
	{
		public object Value;
	}

	public class PropertyDataCollection
	{
		private ManagementObject owner;

		internal PropertyDataCollection(ManagementObject owner)
		{
			this.owner = owner;
		}

		public PropertyData this[string propertyName]
		{
			get
			{
				PropertyData p = new PropertyData();
				p.Value = owner[propertyName];
				return p;
			}
		}
	}

	public class ManagementObject : IDisposable
	{
		private string path;
		internal Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		[DllImport("libkernel32.so")] private static extern long GetVolumeInformation(
			string PathName, StringBuilder VolumeNameBuffer, uint VolumeNameSize, ref uint VolumeSerialNumber,
			ref uint MaximumComponentLength, ref uint FileSystemFlags,
			StringBuilder FileSystemNameBuffer, uint FileSystemNameSize);

		/// <summary>
		/// path names a win32_logicaldisk by its key, as in win32_logicaldisk.deviceid="C:".
		/// </summary>
		public ManagementObject(string path)
		{
			this.path = path;
		}

		public void Get()
		{
			string disk = path.Substring(path.IndexOf('"') + 1).TrimEnd('"');
			uint serial = 0, maxLength = 0, flags = 0;
			GetVolumeInformation(disk + "\\", new StringBuilder(256), 256, ref serial, ref maxLength, ref flags, new StringBuilder(256), 256);
			values["DeviceID"] = disk;
			values["VolumeSerialNumber"] = serial.ToString("X8");
		}

		public object this[string propertyName]
		{
			get { return values[propertyName]; }
		}

		public PropertyDataCollection Properties
		{
			get { return new PropertyDataCollection(this); }
		}

		public void Dispose()
		{
		}
	}

	public class ManagementClass
	{
		private string className;

		[DllImport("libkernel32.so")] private static extern void GetProcessorId(StringBuilder id);

		public ManagementClass(string path)
		{
			className = path;
		}

		/// <summary>
		/// Only Win32_Processor and Win32_NetworkAdapterConfiguration give instances in this stub;
		/// any other class name gives an empty collection, unlike WMI, which returns the instances
		/// of every class it knows.
		/// </summary>
		public ManagementObjectCollection GetInstances()
		{
			List<ManagementObject> instances = new List<ManagementObject>();
			if(className.Equals("Win32_Processor", StringComparison.OrdinalIgnoreCase))
			{
				StringBuilder id = new StringBuilder(17);
				GetProcessorId(id);
				ManagementObject mo = new ManagementObject(className);
				mo.values["ProcessorId"] = id.ToString();
				instances.Add(mo);
			}
			else if(className.Equals("Win32_NetworkAdapterConfiguration", StringComparison.OrdinalIgnoreCase))
			{
				foreach(NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
				{
					if(ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
						continue;
					ManagementObject mo = new ManagementObject(className);
					// IPEnabled here is true when the adapter has any unicast address, not WMI's
					// test of TCP/IP being bound and enabled on it.
					mo.values["IPEnabled"] = ni.GetIPProperties().UnicastAddresses.Count > 0;
					mo.values["MacAddress"] = BitConverter.ToString(ni.GetPhysicalAddress().GetAddressBytes()).Replace('-', ':');
					instances.Add(mo);
				}
			}
			return new ManagementObjectCollection(instances);
		}
	}

	public class ManagementObjectCollection : IEnumerable
	{
		private List<ManagementObject> instances;

		internal ManagementObjectCollection(List<ManagementObject> instances)
		{
			this.instances = instances;
		}

		public IEnumerator GetEnumerator()
		{
			return instances.GetEnumerator();
		}
	}
}
