/*
 * Declares an asynchronous check of a user name and password.
 */
using System.Threading.Tasks;

namespace AutoUpdater
{
    public interface IAuthenticationService
    {
        Task<AuthenticationResult> AuthenticateAsync(string userName, string password);
    }
}
