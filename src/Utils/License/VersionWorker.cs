/*
 * Decodes an integer license value into module-access flags, checked against two bytes of the
 * owner's GUID. The value counts only when its top byte equals the XOR of those bytes; its low 15
 * bits then switch on one module each.
 */
using System.Globalization;
using Service.Controllers.Web.Base.Models;

namespace Service.Utils.License
{
    public class VersionWorker
    {
        public static ModulesAccessDTO CheckVersion(int Version, Guid ownerID)
        {
            string serverGuidPart = ownerID.ToString().Replace("-", "").ToUpper();
            ModulesAccessDTO result = new ModulesAccessDTO();

            long incomeKey = Version;
            // Hex characters 14-15 and 4-5 of the dash-free GUID each parse to a byte from 0 to
            // 255.
            long serverKey = int.Parse(serverGuidPart.Substring(14, 2), NumberStyles.HexNumber);
            long localKey = int.Parse(serverGuidPart.Substring(4, 2), NumberStyles.HexNumber);
            // Keeps bits 24-31 only, so even a negative Version yields one byte.
            long incomeServerKey = (incomeKey & 0xff000000) >> 24;

            if ((serverKey ^ localKey) == incomeServerKey)
            {
                incomeKey = incomeKey & 0x00ffffff;
            }
            else
            {
                // A mismatched top byte clears every module flag.
                incomeKey = 0;
            }

            string binVersion = Convert.ToString(incomeKey, 2).Length < 15
                ? Convert.ToString(incomeKey, 2).PadLeft(15, '0')
                : Convert.ToString(incomeKey, 2);


            // Any set bit from 15 to 23 makes the string longer than 15, so all flags keep their
            // defaults.
            if (binVersion.Length <= 15)
            {
                // Reversed so index 0 is the least significant bit; a low part of 5 (binary 101)
                // enables readers and monitoring only.
                int[] versionNumbers = binVersion.Select(c => int.Parse(c.ToString())).Reverse().ToArray();
                result.IsReadersEnabled = versionNumbers[0] == 1;
                result.IsGatesEnabled = versionNumbers[1] == 1;
                result.IsMonitoringEnabled = versionNumbers[2] == 1;
                result.IsSafeKeeperEnabled = versionNumbers[3] == 1;
                result.IsLibrarianEnabled = versionNumbers[4] == 1;
                result.IsDesktopReadersEnabled = versionNumbers[5] == 1;
                result.IsStationsEnabled = versionNumbers[6] == 1;
                result.IsACSEnabled = versionNumbers[7] == 1;
                result.IsSmartShelvesEnabled = versionNumbers[8] == 1;
                result.IsFaceDetectEnabled = versionNumbers[9] == 1;
                result.IsBookKeepingEnabled = versionNumbers[10] == 1;
                result.IsPersonalActivityEnabled = versionNumbers[11] == 1;
                result.IsReportsEnabled = versionNumbers[12] == 1;
                result.IsVendingsEnabled = versionNumbers[13] == 1;
                result.IsSmartAssistantEnabled = versionNumbers[14] == 1;
                return result;
            }
            else
            {
                return result;
            }
        }
    }
}
