/*
 * Holds one page of query results as a DataTable together with the total page and record counts,
 * so a paging control can be filled from one object.
 */
using System.Data;

namespace Integration.Business.Facade.Entity
{
    /// <summary>
    /// 分页数据集，结合GDS 框架分页标签的数据集
    /// </summary>
    public class InfoFacadePageingUnit
    {
        private int _totalPage = 0;

        public int TotalPage
        {
            get { return _totalPage; }
            set { _totalPage = value; }
        }
        private int _totalRecord = 0;

        public int TotalRecord
        {
            get { return _totalRecord; }
            set { _totalRecord = value; }
        }
        /// <summary>
        /// Null until a caller assigns the rows of the current page.
        /// </summary>
        private DataTable _dt = null;

        public DataTable ResultDataTable
        {
            get { return _dt; }
            set { _dt = value; }
        }
    }
}
