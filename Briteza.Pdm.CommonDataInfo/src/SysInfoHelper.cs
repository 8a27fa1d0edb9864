/*
 * Reads hardware and system identifiers through WMI queries, and the OS version from the runtime.
 * Each value is exposed as a property that runs its query on first read and caches the string in a
 * field. Every WMI property takes only the first row the query returns and turns any exception
 * into an empty string. Because the cache test is IsNullOrEmpty, an empty result is not kept. The
 * query then runs again on the next read, so a machine lacking that hardware pays for the query
 * every time.
 */
using System;
using Briteza.Base.Global;
using System.Management;

namespace Briteza.Pdm.CommonDataInfo
{
    public class SysInfoHelper : SingletonBase<SysInfoHelper>
    {
        private string m_osInfo;
        private string m_biosNumber;
        private string m_cupNumber;
        private string m_memoryNumber;
        private string m_baseBoardNumber;
        private string m_hardDiskNumber;
        private string m_networkInfo;

        public string OSInfo
        {
            get
            {
                if (string.IsNullOrEmpty(m_osInfo))
                {
                    // OSVersion.ToString combines the platform name and version number into a
                    // non-empty string, so this runs once.
                    m_osInfo = System.Environment.OSVersion.ToString();
                }

                return m_osInfo;
            }
        }

        public string BIOSNumber
        {
            get
            {
                if (string.IsNullOrEmpty(m_biosNumber))
                {
                    try
                    {
                        // The WHERE clause drops rows with a null serial, so the ToString call
                        // below does not meet null for that reason.
                        ManagementObjectCollection moc = new ManagementObjectSearcher("SELECT * FROM Win32_BIOS WHERE (SerialNumber IS NOT NULL)").Get();

                        string strValue = string.Empty;

                        foreach (ManagementBaseObject mo in moc)
                        {
                            strValue = mo["SerialNumber"].ToString();
                            // Only the first row is used, and the order of rows is whatever WMI
                            // returns.
                            break;
                        }

                        m_biosNumber = strValue;
                    }
                    catch
                    {
                        // Storing "" here does not stop retries, because the getter's test treats
                        // it as not cached.
                        m_biosNumber = "";
                    }
                }

                return m_biosNumber;
            }
        }

        public string CPUNumber
        {
            get
            {
                if (string.IsNullOrEmpty(m_cupNumber))
                {
                    try
                    {
                        // Follows the same first-row pattern, so on a machine with several
                        // processors only one ID comes back.
                        ManagementObjectCollection moc = new ManagementObjectSearcher("SELECT * FROM Win32_Processor WHERE (ProcessorId IS NOT NULL)").Get();

                        string strValue = string.Empty;

                        foreach (ManagementBaseObject mo in moc)
                        {
                            strValue = mo["Processorid"].ToString();
                            break;
                        }

                        m_cupNumber = strValue;
                    }
                    catch
                    {
                        m_cupNumber = "";
                    }
                }

                return m_cupNumber;
            }
        }

        public string MemoryNumber
        {
            get
            {
                if (string.IsNullOrEmpty(m_memoryNumber))
                {
                    try
                    {
                        // This query has no null filter, so a memory module with no PartNumber
                        // makes ToString throw, and the catch yields "". The part number describes
                        // the module type and may be the same on many machines.
                        ManagementObjectCollection moc = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMemory").Get();

                        string strValue = string.Empty;

                        foreach (ManagementBaseObject mo in moc)
                        {
                            strValue = mo["PartNumber"].ToString();
                            break;
                        }

                        m_memoryNumber = strValue;
                    }
                    catch
                    {
                        m_memoryNumber = "";
                    }
                }

                return m_memoryNumber;
            }
        }

        public string BaseBoardNumber
        {
            get
            {
                if (string.IsNullOrEmpty(m_baseBoardNumber))
                {
                    try
                    {
                        ManagementObjectCollection moc = new ManagementObjectSearcher("SELECT * FROM Win32_BaseBoard WHERE (SerialNumber IS NOT NULL)").Get();

                        string strValue = string.Empty;

                        foreach (ManagementBaseObject mo in moc)
                        {
                            strValue = mo["SerialNumber"].ToString();
                            break;
                        }

                        m_baseBoardNumber = strValue;
                    }
                    catch
                    {
                        m_baseBoardNumber = "";
                    }
                }

                return m_baseBoardNumber;
            }
        }

        public string HardDiskNumber
        {
            get
            {
                if (string.IsNullOrEmpty(m_hardDiskNumber))
                {
                    try
                    {
                        // Only disks whose MediaType starts with "Fixed hard disk" are considered,
                        // which leaves out removable drives.
                        ManagementObjectCollection moc = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive WHERE (SerialNumber IS NOT NULL) AND (MediaType LIKE 'Fixed hard disk%')").Get();

                        string strValue = string.Empty;

                        foreach (ManagementBaseObject mo in moc)
                        {
                            strValue = mo["SerialNumber"].ToString();
                            break;
                        }

                        m_hardDiskNumber = strValue;
                    }
                    catch
                    {
                        m_hardDiskNumber = "";
                    }
                }

                return m_hardDiskNumber;
            }
        }

        public string NetWorkInfo
        {
            get
            {
                if (string.IsNullOrEmpty(m_networkInfo))
                {
                    try
                    {
                        // Adapters need a MAC address, and those whose Plug and Play ID begins
                        // with ROOT are excluded. The first remaining adapter's MAC, in the
                        // colon-separated form WMI reports, becomes the result.
                        ManagementObjectCollection moc = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapter WHERE (MACAddress IS NOT NULL) AND (NOT (PNPDeviceID LIKE 'ROOT%'))").Get();

                        string strMacAddress = string.Empty;

                        foreach (ManagementBaseObject mo in moc)
                        {
                            strMacAddress = mo["MACAddress"].ToString();
                            break;
                        }

                        m_networkInfo = strMacAddress;
                    }
                    catch
                    {
                        m_networkInfo = "";
                    }
                }

                return m_networkInfo;
            }
        }
    }
}
