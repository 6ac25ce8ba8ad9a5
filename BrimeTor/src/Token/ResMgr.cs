using System.Collections.Generic;

namespace BrimeTor.Token
{
    /// <summary>
    /// Texts of the PIN check messages, looked up by key.
    /// </summary>
    public static class ResMgr
    {
        private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
        {
            { "pin_verify_error_retry", "PIN码错误，剩余重试次数：" },
            { "pin_verify_error_retry_end", "次" },
            { "pin_error", "PIN码错误" },
            { "driver_bad", "，请检查USBKey驱动" },
            { "pin_locked", "，USBKey已锁定" },
            { "key_bad", "，USBKey已损坏" }
        };

        /// <summary>
        /// The text of a key; an unknown key answers with the key itself.
        /// </summary>
        public static string GetString(string key)
        {
            string text;
            if (key != null && texts.TryGetValue(key, out text))
            {
                return text;
            }
            return key;
        }
    }
}
