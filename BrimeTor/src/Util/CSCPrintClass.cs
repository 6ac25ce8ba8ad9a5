using System.Management;

namespace BrimeTor.Util
{
    public class CSCPrintClass
    {
        /// <summary>
        /// PrinterStatus of the named printer from WMI (Win32_Printer: 3 idle, 4 printing, 5
        /// warming up, ...); -1 when the printer is not found or WMI cannot be asked.
        /// </summary>
        public static int GetPrinterStatus(string printerName)
        {
            try
            {
                string query = "SELECT PrinterStatus FROM Win32_Printer WHERE Name = '" + printerName.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
                {
                    foreach (ManagementObject printer in searcher.Get())
                    {
                        return System.Convert.ToInt32(printer["PrinterStatus"]);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SystemLogger.Log("GetPrinterStatus", ex);
            }
            return -1;
        }
    }
}
