/*
 * Holds the store's default time zone id and whether customers may choose their own.
 */
using BrisaTec.Core.Configuration;

namespace BrisaTec.Services.Helpers
{
    public class DateTimeSettings : ISettings
    {
        public string DefaultStoreTimeZoneId { get; set; }
        public bool AllowCustomersToSetTimeZone { get; set; }
    }
}
