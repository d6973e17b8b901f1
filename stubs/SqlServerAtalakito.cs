// Stand-in for the SQL Server dialect: the program's database server (SQL Server) is not here,
// a SQLite file takes its place. SQLite reads the given T-SQL's [bracketed] names as they are, but
// not the N prefix of a Unicode string literal, which is dropped here outside string literals.
using System.Text.RegularExpressions;

namespace Ber.Entities
{
    public static class SqlServerAtalakito
    {
        public static string SqliteSql(string sql)
        {
            return Regex.Replace(sql, @"'(?:[^']|'')*'|\bN(?=')", m => m.Value == "N" ? "" : m.Value);
        }
    }
}
