/*
 * Records the graphics device's vendor, name, memory size and version into serializable fields
 * when it is constructed.
 */
using UnityEngine;

[System.Serializable]
public class DataHardwareInfo {

	public string graphicsVendor;
	public string graphicsHardware;
	public int    graphicsMemory;
	public string graphicsVersion;


	public DataHardwareInfo() {
		graphicsVendor   = SystemInfo.graphicsDeviceVendor;
		graphicsHardware = SystemInfo.graphicsDeviceName;
		// Unity reports this size in megabytes.
		graphicsMemory   = SystemInfo.graphicsMemorySize;
		graphicsVersion  = SystemInfo.graphicsDeviceVersion;
	}


}
