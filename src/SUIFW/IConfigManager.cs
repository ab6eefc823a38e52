/*
 * Exposes app settings as a string-to-string map plus an integer maximum-number lookup.
 */
using System.Collections.Generic;

namespace SUIFW
{
    public interface IConfigManager
    {
        Dictionary<string, string> AppSetting { get; }

        int GetAppSettingMaxNumber();
    }
}
