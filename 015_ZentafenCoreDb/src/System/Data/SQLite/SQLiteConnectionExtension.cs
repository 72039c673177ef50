/*
 * Runs SQL on an SQLiteConnection by formatting the statement text with String.Format, wrapping it
 * in a short-lived SQLiteCommand and executing it as a reader, a scalar or a non-query. The
 * arguments are written into the SQL text itself rather than bound as parameters.
 */
using System;

namespace System.Data.SQLite
{
    /// <summary>
    /// SQLiteの便利拡張メソッド
    /// </summary>
    public static class SQLiteConnectionExtension
    {
        #region SQLiteConnectionにExecuteメソッドを追加

        /// <summary>
        /// 指定したSQLでリーダを作る
        /// </summary>
        /// <param name="sqlFormat">SQL文（書式指定文字列）</param>
        /// <param name="args">モデル</param>
        /// <returns>リーダ</returns>
        public static SQLiteDataReader ExecuteReader(this SQLiteConnection cn, string sqlFormat, params object[] args)
        {
            // Braces meant as literal SQL must be doubled, and a placeholder with no matching
            // argument throws FormatException before any command is created.
            using (var cmd = new SQLiteCommand(String.Format(sqlFormat, args), cn))
            {
                return cmd.ExecuteReader();
            }
        }


        /// <summary>
        /// 指定したSQLでスカラーを返す
        /// </summary>
        /// <param name="cn">コネクション</param>
        /// <param name="sqlFormat">SQL文（書式指定文字列）</param>
        /// <param name="args">モデル</param>
        /// <returns>結果の最初の行の最初の列の値</returns>
        public static object ExecuteScalar(this SQLiteConnection cn, string sqlFormat, params object[] args)
        {
            using (var cmd = new SQLiteCommand(String.Format(sqlFormat, args), cn))
            {
                return cmd.ExecuteScalar();
            }
        }


        /// <summary>
        /// 指定したSQLで更新クエリを行う
        /// </summary>
        /// <param name="cn">コネクション</param>
        /// <param name="sqlFormat">SQL文（書式指定文字列）</param>
        /// <param name="args">モデル</param>
        /// <returns>影響を受けた行数</returns>
        public static int ExecuteNonQuery(this SQLiteConnection cn, string sqlFormat, params object[] args)
        {
            // For example, sqlFormat "DELETE FROM t WHERE id = {0}" with args 5 runs "DELETE FROM
            // t WHERE id = 5"; string values need their quotes written in the format.
            using (var cmd = new SQLiteCommand(String.Format(sqlFormat, args), cn))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        #endregion SQLiteConnectionにExecuteメソッドを追加
    }
}
