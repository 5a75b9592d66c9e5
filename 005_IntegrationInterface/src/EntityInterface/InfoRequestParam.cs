/*
 * Holds one parsed interface request: a header whose fields start as null, except errCode, which
 * starts at 0, and a body table that stays null until it is set.
 */
using System.Data;

namespace Integration.Interface.EntityInterface
{
    /// <summary>
    /// 接口请求参数：XML请求的头信息(head)与数据(body)
    /// </summary>
    public class InfoRequestParam
    {
        /// <summary>
        /// The header is created up front, so it is never null unless a caller assigns null.
        /// </summary>
        private InfoRequestHeader _header = new InfoRequestHeader();

        public InfoRequestHeader header
        {
            get { return _header; }
            set { _header = value; }
        }
        private DataTable _dtbody = null;

        public DataTable dtbody
        {
            get { return _dtbody; }
            set { _dtbody = value; }
        }
    }

    /// <summary>
    /// 接口请求头信息
    /// </summary>
    public class InfoRequestHeader
    {
        public string timestamp;
        public string tradeId;
        public string validCode;
        public string ClientID;
        public int errCode = 0;
        public string errMsg;
    }
}
