/*
 * Maps entities to and from ADO.NET: public properties become @-named command parameters, and
 * reader columns are copied back into properties of the same name.
 */
using System;
using System.Data.Common;
using System.Reflection;

namespace Core.Util
{
    /// <summary>
    /// entity與ADO.NET參數、資料列之間的轉換
    /// </summary>
    public static class EntityUtil
    {
        /// <summary>
        /// entity的每個公開屬性綁定為@屬性名參數，null綁定為DBNull
        /// </summary>
        public static void AddParameters(DbCommand pCommand, object pEntity)
        {
            foreach (PropertyInfo property in pEntity.GetType().GetProperties())
            {
                DbParameter parameter = pCommand.CreateParameter();
                parameter.ParameterName = "@" + property.Name;
                // A null property value is bound as DBNull.Value so it reaches the database as SQL
                // NULL.
                parameter.Value = property.GetValue(pEntity) ?? DBNull.Value;
                pCommand.Parameters.Add(parameter);
            }
        }

        /// <summary>
        /// 依欄位名稱把目前資料列讀成entity
        /// </summary>
        public static T ToEntity<T>(DbDataReader pReader) where T : new()
        {
            T entity = new T();
            for (Int32 i = 0; i < pReader.FieldCount; i++)
            {
                // GetProperty matches names case-sensitively; a column with no matching property,
                // or a NULL value, is skipped and the property keeps its default.
                PropertyInfo property = typeof(T).GetProperty(pReader.GetName(i));
                if (property != null && !pReader.IsDBNull(i))
                {
                    property.SetValue(entity, pReader.GetValue(i));
                }
            }
            return entity;
        }
    }
}
