using System.Data;
using System.Data.SqlClient;

namespace SlimDbFunc
{
    // Small queries on a table. Each opens the connection it is handed when that is closed, and
    // leaves it as it found it.
    public class ClassDB
    {
        // Runs the statement, with Values as its parameters @P0, @P1 and so on; a query gives the first
        // column of its first row, null when it has none.
        private object RunSql(SqlConnection CN, string SqlStr, params object[] Values)
        {
            bool WasClosed = CN.State == ConnectionState.Closed;
            if (WasClosed) CN.Open();
            SqlCommand Cmd = new SqlCommand(SqlStr, CN);
            for (int i = 0; i < Values.Length; i++) Cmd.Parameters.AddWithValue("@P" + i, Values[i]);
            try { return Cmd.ExecuteScalar(); }
            finally { if (WasClosed) CN.Close(); }
        }
        /// <summary>
        /// The first column of the first row that meets the condition, "" when there is none.
        /// </summary>
        public string GetOneFieldByCondition(SqlConnection CN, string TableName, string FieldName, string Condition, params object[] Values)
        {
            object Val = RunSql(CN, "select " + FieldName + " from " + TableName + " where " + Condition, Values);
            return Val == null ? "" : Val.ToString();
        }
        /// <summary>
        /// The field of the first row in the given order, "" when no row meets the condition.
        /// </summary>
        public string GetLastRowFieldByWhere(SqlConnection CN, string TableName, string FieldName, string Condition, string OrderField, string Direction)
        {
            return GetOneFieldByCondition(CN, TableName, FieldName, Condition + " order by " + OrderField + " " + Direction);
        }
        /// <summary>
        /// The highest value of the field, 0 when there is none; an empty condition takes every row.
        /// </summary>
        public int GetLastFieldNumByWhere(SqlConnection CN, string TableName, string FieldName, string Condition)
        {
            int Res = 0;
            string SqlStr = "select max(" + FieldName + ") from " + TableName;
            if (Condition != "") SqlStr += " where " + Condition;
            int.TryParse(RunSql(CN, SqlStr).ToString(), out Res);
            return Res;
        }
        public bool CheckIfTableHasRowsByCondition(SqlConnection CN, string TableName, string Condition, params object[] Values)
        {
            return GetOneFieldByCondition(CN, TableName, "count(*)", Condition, Values) != "0";
        }
        public void DeleteByCondition(SqlConnection CN, string TableName, string Condition)
        {
            RunSql(CN, "delete from " + TableName + " where " + Condition);
        }
        /// <summary>
        /// Inserts the row when no row meets the condition.
        /// </summary>
        public void FillTableRowWithCondition(string ConnStr, string TableName, string Condition, string Fields, string Values)
        {
            SqlConnection CN = new SqlConnection(ConnStr);
            if (CheckIfTableHasRowsByCondition(CN, TableName, Condition) == false)
            {
                RunSql(CN, "insert into " + TableName + " (" + Fields + ") values (" + Values + ")");
            }
        }
    }
}
