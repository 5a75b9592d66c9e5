/*
 * Wraps a single DeptID key: the long constructor stores its argument through the deptid property,
 * and the empty constructor leaves it at 0.
 */
using MADTL.ORM;


namespace Integration.Business.IntegrationSystem.Entity
{
    [Base("control.tb_Department")]
    public class InfoDepartment
    {
        public InfoDepartment()
        {
        }

        public InfoDepartment(long deptid)
        {
            this.deptid = deptid;
        }

        long _deptid = 0;

        /// <summary>
        /// DeptID
        /// </summary>
        [Field(PK = true, FieldName = "DeptID")]
        public long deptid
        {
            get { return _deptid; }
            set { _deptid = value; }
        }
    }
}
