/*
 * Gives protocol subclasses shortcuts to the database, SDK, cache, and the user and network
 * protocols, each read from API.Application on every access rather than stored, plus an empty
 * virtual CacheLanguageTokens hook that subclasses may override.
 */
using Obvetix.Native.Core.Interfaces;
using Obvetix.Native.Data.Interfaces;

namespace Obvetix.Native.Core.Protocols
{
    public abstract class BaseProtocol : BaseClass
    {
        protected BaseProtocol(string trackPrefix) : base(trackPrefix)
        {
        }

        #region PropertyHandles

        protected IObvetixDatabase Database => API.Application.Data.Database;
        protected IObvetixSDK SDK => API.Application.Data.SDK;
        protected IObvetixCache Cache => API.Application.Data.Cache;
        protected IUserProtocol UserProtocol => API.Application.UserProtocol;
        protected INetworkProtocol NetworkProtocol => API.Application.NetworkProtocol;

        #endregion

        #region Override from BaseProtocol

        public virtual void CacheLanguageTokens()
        {
        }

        #endregion
    }
}
