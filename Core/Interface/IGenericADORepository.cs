/*
 * Declares the contract every table repository shares: writes and deletes return an affected-row
 * count, and reads return their rows as IQueryable.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.Interface
{
    /// <summary>
    /// 泛型ADO.NET Repository接口，所有表的Repository共用
    /// </summary>
    public interface IGenericADORepository<T>
    {
        Int32 InsertData(IList<T> pEntities);
        IQueryable<T> SelectData(T pEntity);
        IQueryable<T> SelectAnyData(string pSELECT, string pWHERE, string pORDER);
        Int32 UpdateData(IQueryable<T> pEntities);
        Int32 DeleteData(IList<T> pEntities);
        Int32 DeleteData(T pEntity);
    }
}
