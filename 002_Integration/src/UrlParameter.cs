/*
 * Gathers constant string keys for sorting, paging, menu, user, entity and role parameters.
 */
namespace Integration
{
    public class UrlParameter
    {
        /// <summary>
        /// The constant named OrderField holds "sort", while SortType holds "order".
        /// </summary>
        public const string OrderField = "sort";
        public const string SortType = "order";
        public const string CurrentPage = "page";
        public const string PeerPageRowCount = "rows";
        public const string MenuID = "mid";
        public const string UserID = "uid";
        public const string EntityId = "id";
        public const string RoleId = "rid";
    }
}
