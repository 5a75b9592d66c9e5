// Stand-in for the maker's data framework MADTL (not available): runs the callers' entities,
// queries and procedures on MariaDB through MySqlConnector.
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using MADTL.ORM;
using MADTL.UI;
using MySqlConnector;

namespace MADTL.EAL
{
    /// <summary>
    /// Hands out operators. An operator holds no connection: it opens one with the connection
    /// string in force when each call runs.
    /// </summary>
    public static class ObjectOperatorFactory
    {
        public static ObjectOperator GetObjectOperator()
        {
            return new ObjectOperator();
        }
    }

    /// <summary>
    /// Executes entity writes, queries and stored procedures.
    /// </summary>
    public class ObjectOperator
    {
        private IDataParameter[] _parameters = new IDataParameter[0];
        private string _commandText;

        /// <summary>The last command's parameters.</summary>
        public IDataParameter[] Parameters
        {
            get { return _parameters; }
        }

        /// <summary>The last command's text.</summary>
        public string CommandText
        {
            get { return _commandText; }
        }

        /// <summary>
        /// Maps a SQL Server name ([dbo].[x], dbo.x, schema.x) to the MariaDB one (x).
        /// </summary>
        internal static string MapName(string name)
        {
            string plain = name.Trim().Replace("[", "").Replace("]", "");
            int dot = plain.LastIndexOf('.');
            return dot < 0 ? plain : plain.Substring(dot + 1);
        }

        /// <summary>
        /// Inserts, updates or deletes the entity by its [Field] flags and key; returns the rows
        /// affected.
        /// </summary>
        public int ExecuteSQLine<T>(T entity, IUDType type)
        {
            string table = TableOf(typeof(T));
            List<KeyValuePair<FieldAttribute, object>> fields = FieldsOf(entity);
            MySqlCommand cmd = new MySqlCommand();
            StringBuilder sql = new StringBuilder();
            List<string> names = new List<string>(), values = new List<string>(), keys = new List<string>();
            foreach (KeyValuePair<FieldAttribute, object> f in fields)
            {
                string p = "@" + f.Key.FieldName;
                cmd.Parameters.AddWithValue(p, f.Value ?? DBNull.Value);
                if (type == IUDType.Add && f.Key.AddFlag)
                {
                    names.Add("`" + f.Key.FieldName + "`");
                    values.Add(p);
                }
                if (type == IUDType.Update && f.Key.UpdateFlag)
                {
                    values.Add("`" + f.Key.FieldName + "`=" + p);
                }
                if (f.Key.PK)
                {
                    keys.Add("`" + f.Key.FieldName + "`=" + p);
                }
            }
            string where = keys.Count > 0 ? " WHERE " + string.Join(" AND ", keys.ToArray()) : "";
            if (type == IUDType.Add)
            {
                sql.Append("INSERT INTO ").Append(table).Append(" (").Append(string.Join(",", names.ToArray()))
                   .Append(") VALUES (").Append(string.Join(",", values.ToArray())).Append(")");
            }
            else if (type == IUDType.Update)
            {
                sql.Append("UPDATE ").Append(table).Append(" SET ").Append(string.Join(",", values.ToArray())).Append(where);
            }
            else
            {
                sql.Append("DELETE FROM ").Append(table).Append(where);
            }
            cmd.CommandText = sql.ToString();
            return Execute(cmd, c => c.ExecuteNonQuery());
        }

        /// <summary>
        /// Runs the entity through a stored procedure, each [Field] value a parameter named by its
        /// field. The procedure is the one named, or the entity's table name when none is.
        /// </summary>
        public int ExecuteSproc<T>(T entity, string procName)
        {
            MySqlCommand cmd = new MySqlCommand(MapName(string.IsNullOrEmpty(procName) ? TableOf(typeof(T)) : procName));
            cmd.CommandType = CommandType.StoredProcedure;
            foreach (KeyValuePair<FieldAttribute, object> f in FieldsOf(entity))
            {
                cmd.Parameters.AddWithValue("@" + f.Key.FieldName, f.Value ?? DBNull.Value);
            }
            return Execute(cmd, c => c.ExecuteNonQuery());
        }

        /// <summary>
        /// Runs the entity's table procedure for one operation: &lt;table&gt;_Add, _Update or _Delete.
        /// </summary>
        public int ExecuteSproc<T>(T entity, IUDType type)
        {
            return ExecuteSproc(entity, TableOf(typeof(T)) + "_" + type);
        }

        /// <summary>
        /// Runs the procedure and copies the first row's columns onto the entity's [Field]
        /// properties; returns the number of rows found.
        /// </summary>
        public int GetEntityObject<T>(T entity, ParamsList parameter)
        {
            TabList list = GetMutilTableBySproc(parameter);
            if (list.Count == 0 || list.TableArray[0].Rows.Count == 0)
            {
                return 0;
            }
            DataRow row = list.TableArray[0].Rows[0];
            foreach (PropertyInfo prop in typeof(T).GetProperties())
            {
                FieldAttribute field = (FieldAttribute)Attribute.GetCustomAttribute(prop, typeof(FieldAttribute));
                if (field != null && row.Table.Columns.Contains(field.FieldName) && row[field.FieldName] != DBNull.Value)
                {
                    Type target = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                    prop.SetValue(entity, Convert.ChangeType(row[field.FieldName], target), null);
                }
            }
            return list.TableArray[0].Rows.Count;
        }

        /// <summary>
        /// Runs the procedure with its parameters bound by name and returns every result set in
        /// order; an empty list when it returns none. A parameter of the procedure that the list
        /// does not hold is NULL, as a SQL Server parameter with a NULL default; one that the
        /// procedure does not have is left out.
        /// </summary>
        public TabList GetMutilTableBySproc(ParamsList parameter)
        {
            MySqlCommand cmd = new MySqlCommand(MapName(parameter.ProcName));
            cmd.CommandType = CommandType.StoredProcedure;
            foreach (KeyValuePair<string, object> item in parameter.Items)
            {
                cmd.Parameters.AddWithValue("@" + item.Key, item.Value ?? DBNull.Value);
            }
            return Execute(cmd, c =>
            {
                MySqlCommand call = new MySqlCommand(c.CommandText, c.Connection);
                call.CommandType = CommandType.StoredProcedure;
                MySqlCommandBuilder.DeriveParameters(call);
                foreach (MySqlParameter p in call.Parameters)
                {
                    int i = c.Parameters.IndexOf(p.ParameterName);
                    p.Value = i < 0 ? DBNull.Value : c.Parameters[i].Value;
                }
                c = call;
                DataSet set = new DataSet();
                new MySqlDataAdapter(c).Fill(set);
                DataTable[] tables = new DataTable[set.Tables.Count];
                set.Tables.CopyTo(tables, 0);
                return new TabList(tables);
            });
        }

        /// <summary>
        /// SELECT fields FROM table WHERE conditions ORDER BY each field with the direction. Fields are SQL as
        /// written, values are parameters, Like matches anywhere in the value.
        /// </summary>
        public DataTable GetData(QueryModel conditions)
        {
            MySqlCommand cmd = new MySqlCommand();
            StringBuilder sql = new StringBuilder("SELECT ");
            sql.Append(string.IsNullOrEmpty(conditions.SelectFields) ? "*" : conditions.SelectFields)
               .Append(" FROM ").Append(MapName(conditions.TableName));
            for (int i = 0; i < conditions.Conditions.Count; i++)
            {
                QueryModel.Condition c = conditions.Conditions[i];
                string p = "@p" + i;
                object value = c.Value ?? DBNull.Value;
                string op;
                switch (c.Type)
                {
                    case QueryType.NotEqual: op = "<>"; break;
                    case QueryType.GreaterEqual: op = ">="; break;
                    case QueryType.Less: op = "<"; break;
                    case QueryType.Like: op = "LIKE"; value = "%" + c.Value + "%"; break;
                    default: op = "="; break;
                }
                sql.Append(i == 0 ? " WHERE " : " AND ").Append(c.Field).Append(" ").Append(op).Append(" ").Append(p);
                cmd.Parameters.AddWithValue(p, value);
            }
            if (!string.IsNullOrEmpty(conditions.OrderField))
            {
                string direction = conditions.OrderType == OrderType.Desc ? " DESC" : " ASC";
                sql.Append(" ORDER BY ").Append(string.Join(direction + ",", conditions.OrderField.Split(','))).Append(direction);
            }
            cmd.CommandText = sql.ToString();
            return Execute(cmd, c =>
            {
                DataTable table = new DataTable();
                new MySqlDataAdapter(c).Fill(table);
                return table;
            });
        }

        /// <summary>
        /// The same query as GetData; the page request carries no bounds, so every row is returned.
        /// </summary>
        public DataTable GetPageData(QueryModel conditions, PageClient page)
        {
            return GetData(conditions);
        }

        private T Execute<T>(MySqlCommand cmd, Func<MySqlCommand, T> run)
        {
            _commandText = cmd.CommandText;
            _parameters = new IDataParameter[cmd.Parameters.Count];
            cmd.Parameters.CopyTo(_parameters, 0);
            using (MySqlConnection conn = new MySqlConnection(ComponentConfig.ConnectString))
            {
                conn.Open();
                cmd.Connection = conn;
                return run(cmd);
            }
        }

        private static string TableOf(Type type)
        {
            BaseAttribute b = (BaseAttribute)Attribute.GetCustomAttribute(type, typeof(BaseAttribute));
            return MapName(b.TableName);
        }

        private static List<KeyValuePair<FieldAttribute, object>> FieldsOf(object entity)
        {
            List<KeyValuePair<FieldAttribute, object>> fields = new List<KeyValuePair<FieldAttribute, object>>();
            foreach (PropertyInfo prop in entity.GetType().GetProperties())
            {
                FieldAttribute field = (FieldAttribute)Attribute.GetCustomAttribute(prop, typeof(FieldAttribute));
                if (field != null)
                {
                    fields.Add(new KeyValuePair<FieldAttribute, object>(field, prop.GetValue(entity, null)));
                }
            }
            return fields;
        }
    }
}
