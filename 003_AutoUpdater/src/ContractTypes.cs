namespace AutoUpdater
{
    /// <summary>
    /// A message shown in the news list.
    /// </summary>
    public sealed class NewsItem
    {
        public int Id { get; set; }

        public System.DateTime Date { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }
    }

    /// <summary>
    /// Describes an application update offered by the server.
    /// </summary>
    public sealed class UpdateInfo
    {
        public string Link { get; set; }

        public string ApkPath { get; set; }

        public string ApkFileName { get; set; }

        public long FileSize { get; set; }

        public string Description { get; set; }

        public System.Version Version { get; set; }

        public string Md5 { get; set; }
    }

    /// <summary>
    /// A downloaded update package (<see cref="IUpdateService.GetPackage"/>).
    /// </summary>
    public sealed class UpdatePackage
    {
    }

    /// <summary>
    /// Payload of <see cref="MessageLoggedEvent"/>.
    /// </summary>
    public sealed class LoggedMessage
    {
    }

    /// <summary>
    /// Session part of <see cref="IAppContext"/>.
    /// </summary>
    public sealed class AppSession
    {
    }

    /// <summary>
    /// Outcome of <see cref="IAuthenticationService.AuthenticateAsync"/>.
    /// </summary>
    public sealed class AuthenticationResult
    {
    }

    /// <summary>
    /// Record handed to <see cref="IMapCatalog.Register"/>.
    /// </summary>
    public sealed class AreaCreationLog
    {
    }

    /// <summary>
    /// Base contracts of <see cref="IMapCatalog"/>.
    /// </summary>
    public interface ICatalogSource
    {
    }

    public interface ICatalogState
    {
    }

    /// <summary>
    /// An entry of an <see cref="IMapCatalog"/>.
    /// </summary>
    public interface IMapEntry
    {
    }
}
