/*
 * Declares a service contract for deleting payee group records by three keys.
 */
using velriTra.Domain.DTOs;
using velriTra.Domain;
using Core.Util;

namespace velriTra.Interface.Service
{
    /// <summary>
    /// 銀行替代_銀行戶號群組檔(cysalinPayeeGroupData)Service Interface
    /// </summary>
    public interface ItsbPayeeGroupDataService
    {
        /// <summary>
        /// Callers pass the keys in this order: payee number, group number, kind.
        /// </summary>
        int DeleteDataByKeys(string ptsbPayeeNo, string ptsbPayeeGroupNo, string ptsbPayeeKind);
    }
}
