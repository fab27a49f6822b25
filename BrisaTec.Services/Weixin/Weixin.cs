/*
 * Keeps a member card service and a logger, both supplied through its constructor, as private
 * readonly fields of an internal class.
 */
using BrisaTec.Services.Customers;
using BrisaTec.Services.Logging;

namespace BrisaTec.Services.Weixin
{
    class Weixin
    {
        private readonly IMemCardService _mService;
        private readonly ILogger _logger;

        public Weixin(IMemCardService mService,
            ILogger logger)
        {
            this._mService = mService;
            _logger = logger;
        }
    }
}
