/*
 * 替身（stand-in）：YT88 USB 加密锁的厂商封装类 testkey.SoftKeyYT88。
 * 本机没有加密锁设备，也不模拟设备：每个方法都回答“未找到加密锁”（非 0），
 * 所以 jmg = "1" 时 Home/Index 照常转到 /nojmg.html，授权检查保持有效。
 */
namespace testkey
{
    public class SoftKeyYT88
    {
        /// <summary>未找到设备的返回码</summary>
        private const int NotFound = -92;

        /// <summary>查找加密锁：本机没有设备</summary>
        public int FindPort(int start, ref string devPath)
        {
            // Always reports no device, whereas the vendor class searches for a connected dongle.
            devPath = null;
            return NotFound;
        }

        /// <summary>读取加密锁存储区：本机没有设备</summary>
        public int YReadEx(byte[] buf, short addr, short len, string hKey, string lKey, string devPath)
        {
            return NotFound;
        }

        /// <summary>读取加密锁字符串：本机没有设备</summary>
        public int YReadString(ref string outString, short addr, int len, string hKey, string lKey, string devPath)
        {
            return NotFound;
        }
    }
}
