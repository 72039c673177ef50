/*
 * Adds parameters to an SQLiteCommand through three CreateParameter overloads. Each one places the
 * new parameter in the command's own Parameters collection and returns it, so the caller can set
 * or read it afterwards. They differ only in whether a size or an initial value is also given.
 */
using System;
using System.Data;

namespace System.Data.SQLite
{
    public static class SQLiteCommandExtension
    {
        /// <summary>
        /// DbParameterを作る
        /// </summary>
        /// <param name="parameterName">パラメータ名</param>
        /// <param name="parameterType">型</param>
        /// <param name="parameterSize">長さ</param>
        /// <returns></returns>
        public static SQLiteParameter CreateParameter(this SQLiteCommand cmd, string parameterName, DbType parameterType, Int32 parameterSize)
        {
            // An int argument binds to this overload rather than the object one, because Int32 is
            // an exact match; to set an integer value instead, pass it as object.
            return cmd.Parameters.Add(parameterName, parameterType, parameterSize);
        }


        /// <summary>
        /// DbParameterを作る
        /// </summary>
        /// <param name="parameterName">パラメータ名</param>
        /// <param name="parameterType">型</param>
        /// <param name="value">値</param>
        /// <returns></returns>
        public static SQLiteParameter CreateParameter(this SQLiteCommand cmd, string parameterName, DbType parameterType, object value)
        {
            var param = cmd.Parameters.Add(parameterName, parameterType);
            param.Value = value;
            return param;
        }


        /// <summary>
        /// DbParameterを作る
        /// </summary>
        /// <param name="parameterName">パラメータ名</param>
        /// <param name="parameterType">型</param>
        /// <returns></returns>
        public static SQLiteParameter CreateParameter(this SQLiteCommand cmd, string parameterName, DbType parameterType)
        {
            return cmd.Parameters.Add(parameterName, parameterType);
        }
    }
}
