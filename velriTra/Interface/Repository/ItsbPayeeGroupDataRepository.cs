using Core.Interface;
using velriTra.Domain;

namespace velriTra.Interface.Repository
{
    /// <summary>
    /// 銀行替代_銀行戶號群組檔(cysalinPayeeGroupData)Repository Interface
    /// </summary>
    public interface ItsbPayeeGroupDataRepository : IGenericADORepository<cysalinPayeeGroupData>
    {
    }
}
