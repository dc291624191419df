namespace ZalraVo.Algo.Domain
{
    /// <summary>
    /// An account id as it travels in the messages: "server/userId". The user id holds no '/',
    /// so the id splits at the last one and a server name may hold '/' itself.
    /// </summary>
    public sealed class AccountId
    {
        private const char Separator = '/';

        private AccountId(string server, string userId)
        {
            Server = server;
            UserId = userId;
        }

        public string Server { get; }

        public string UserId { get; }

        public static string Pack(string server, string userId)
        {
            return server + Separator + userId;
        }

        public static bool TryUnpack(string accountId, out AccountId account)
        {
            account = null;
            var i = accountId?.LastIndexOf(Separator) ?? -1;
            if (i <= 0 || i == accountId.Length - 1)
                return false;
            account = new AccountId(accountId.Substring(0, i), accountId.Substring(i + 1));
            return true;
        }

        public override string ToString() => Pack(Server, UserId);
    }

    /// <summary>
    /// A package id as it travels in the messages: "locationId/packageName", the location being
    /// the repository the package was loaded from ("local", "common", ...). A location id holds no
    /// '/', so the id splits at the first one.
    /// </summary>
    public sealed class PackageId
    {
        private const char Separator = '/';

        private PackageId(string locationId, string packageName)
        {
            LocationId = locationId;
            PackageName = packageName;
        }

        public string LocationId { get; }

        public string PackageName { get; }

        public static string Pack(string locationId, string packageName)
        {
            return locationId + Separator + packageName;
        }

        public static bool TryUnpack(string packageId, out PackageId package)
        {
            package = null;
            var i = packageId?.IndexOf(Separator) ?? -1;
            if (i <= 0 || i == packageId.Length - 1)
                return false;
            package = new PackageId(packageId.Substring(0, i), packageId.Substring(i + 1));
            return true;
        }

        public override string ToString() => Pack(LocationId, PackageName);
    }
}
