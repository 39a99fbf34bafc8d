/*
 * Edits base SQL by plain text search: the SELECT and UPDATE edits are placed by the first *,
 * ORDER BY or FROM in the text, and WHERE conditions for DELETE and UPDATE are appended at the
 * end.
 */
using System;
using System.Text.RegularExpressions;

namespace MyLibrary
{
    /// <summary>
    /// Repository的SQL語句依調用端傳入的欄位、條件、排序做調整，傳入空值時語句不變
    /// </summary>
    public static class SqlExtension
    {
        /// <summary>
        /// pSELECT取代*欄位，pORDER取代ORDER BY整行(含行尾--註解)，pWHERE(以AND開頭的條件)加在ORDER BY之前
        /// </summary>
        public static string SelectExtension(this string pSQL, string pSELECT, string pWHERE, string pORDER)
        {
            if (!string.IsNullOrEmpty(pSELECT))
            {
                // Only the first * is replaced, so a * later in the statement stays.
                pSQL = new Regex(@"\*").Replace(pSQL, pSELECT, 1);
            }
            if (!string.IsNullOrEmpty(pORDER))
            {
                // '.' stops at a line break, so the rest of the ORDER BY line is replaced: 'ORDER
                // BY a -- x' with pORDER 'b DESC' becomes 'ORDER BY b DESC'.
                pSQL = Regex.Replace(pSQL, "ORDER BY.*", "ORDER BY " + pORDER);
            }
            if (!string.IsNullOrEmpty(pWHERE))
            {
                // The statement must contain ORDER BY; the condition goes on its own line just
                // before it.
                pSQL = pSQL.Insert(pSQL.IndexOf("ORDER BY"), pWHERE + Environment.NewLine);
            }
            return pSQL;
        }

        /// <summary>
        /// pWHERE(以AND開頭的條件)加在WHERE之後
        /// </summary>
        public static string DeleteSqlExtension(this string pSQL, string pWHERE)
        {
            return string.IsNullOrEmpty(pWHERE) ? pSQL : pSQL + Environment.NewLine + pWHERE;
        }

        /// <summary>
        /// pSET加在SET欄位之後，pWHERE(以AND開頭的條件)加在WHERE之後
        /// </summary>
        public static string UpdateSqlExtension(this string pSQL, string pSET, string pWHERE)
        {
            if (!string.IsNullOrEmpty(pSET))
            {
                // With 'UPDATE A SET x=@x FROM t A' and pSET 'y=@y', ',y=@y' plus a line break
                // goes just before the first FROM.
                pSQL = pSQL.Insert(pSQL.IndexOf("FROM"), "," + pSET + Environment.NewLine);
            }
            return pSQL.DeleteSqlExtension(pWHERE);
        }
    }
}
