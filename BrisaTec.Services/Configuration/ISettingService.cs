using System;
using System.Collections.Generic;
using BrisaTec.Core.Configuration;
using BrisaTec.Core.Domain.Configuration;

namespace BrisaTec.Services.Configuration
{
    /// <summary>
    /// Setting service interface
    /// </summary>
    public partial interface ISettingService
    {
        /// <summary>
        /// Gets a setting by identifier
        /// </summary>
        /// <param name="settingId">Setting identifier</param>
        /// <returns>Setting</returns>
        Setting GetSettingById(Guid settingId);

        /// <summary>
        /// Gets a setting by name
        /// </summary>
        /// <param name="key">The key of the setting to get.</param>
        /// <returns>Setting</returns>
        Setting GetSettingByKey(string key);

        /// <summary>
        /// Gets a setting value by name
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="key">The key of the setting to get.</param>
        /// <param name="defaultValue">The default value to return if the setting does not exist.</param>
        /// <returns>Setting value</returns>
        T GetSettingByKey<T>(string key, T defaultValue = default(T));

        /// <summary>
        /// Adds or updates a setting value
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="key">The key of the setting to add or update.</param>
        /// <param name="value">The value of the setting to be added or updated.</param>
        /// <param name="clearCache">A value indicating if cache should be cleared after the setting is updated.</param>
        void SetSetting<T>(string key, T value, bool clearCache = true);

        /// <summary>
        /// Deletes the setting
        /// </summary>
        /// <param name="setting">Setting</param>
        void DeleteSetting(Setting setting);

        /// <summary>
        /// Gets all settings (load all records)
        /// </summary>
        /// <returns>Settings</returns>
        IDictionary<string, KeyValuePair<Guid, string>> GetAllSettings();

        /// <summary>
        /// Сохраняет все возможные настройки класса (ключи - из имен всех свойств данного класса)
        /// </summary>
        /// <typeparam name="T">тип класса настроек</typeparam>
        /// <param name="settingInstance">экземпляр класса с настройками</param>
        void SaveSetting<T>(T settingInstance)
            where T : ISettings, new();

        /// <summary>
        /// Сбрасывает все настройки данного класса (используются значения по умолчанию)
        /// </summary>
        /// <typeparam name="T">тип класса настроек</typeparam>
        void DeleteSetting<T>() where T : ISettings, new();

        /// <summary>
        /// Clear cache
        /// </summary>
        void ClearCache();
    }
}
