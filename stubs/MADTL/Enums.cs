// Stand-in for the maker's data framework MADTL (not available): the enums its callers use.
namespace MADTL
{
    /// <summary>
    /// How a condition compares its field with its value.
    /// </summary>
    public enum QueryType
    {
        Equal,
        EqualTo,
        NotEqual,
        GreaterEqual,
        Less,
        Like
    }

    /// <summary>
    /// Sort direction; the callers spell ascending several ways.
    /// </summary>
    public enum OrderType
    {
        Asc,
        asc,
        Ascending,
        Asending,
        Desc
    }

    /// <summary>
    /// Holds the connection string that every operator reads when it runs a command.
    /// </summary>
    public static class ComponentConfig
    {
        private static string _connectString;

        public static void SetConnectString(string connectString)
        {
            _connectString = connectString;
        }

        internal static string ConnectString
        {
            get { return _connectString; }
        }
    }
}

namespace MADTL.ORM
{
    /// <summary>
    /// Insert, update or delete.
    /// </summary>
    public enum IUDType
    {
        Add,
        Update,
        Delete
    }
}

namespace MADTL.UI
{
    /// <summary>
    /// Paging request handed through to GetPageData; the callers set none of its members.
    /// </summary>
    public class PageClient
    {
    }
}
