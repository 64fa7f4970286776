using System.Threading.Tasks;

namespace App.Services
{
    /// <summary>
    /// A request to the update service, made with the token (password) it was created for.
    /// </summary>
    public interface IUpdateRequest
    {
    }

    /// <summary>
    /// Base of the service clients: one call that sends the request and returns the answer.
    /// </summary>
    public abstract class ServiceBase : IUpdateRequest
    {
        public abstract Task<ServiceResponse> SendRequestAsync();
    }

    /// <summary>
    /// The text a service answered.
    /// </summary>
    public sealed class ServiceResponse
    {
        public ServiceResponse(string text)
        {
            this.Text = text;
        }

        public string Text { get; }
    }

    public sealed partial class ServiceClient
    {
        /// <summary>
        /// The credential the client was made with.
        /// </summary>
        public string Token
        {
            get { return Credential; }
        }
    }

    /// <summary>
    /// Contract under which the synchronising services are exported.
    /// </summary>
    public abstract class SyncServiceBase
    {
    }
}
