/*
 * Builds the payee group service on its repository, after a static constructor has registered the
 * AutoMapper profile once, before the first service is built.
 */
using AutoMapper;
using velriTra.Interface.AutoMapperProfile;
using velriTra.Repository;

namespace velriTra.Service
{
    /// <summary>
    /// 初始化所有的Repository並驅動給Service
    /// </summary>
    public static class ServiceFactory
    {
        // AutoMapper的Profile只註冊一次
        static ServiceFactory()
        {
            Mapper.Initialize(cfg => cfg.AddProfile<cysalinPayeeGroupDataProfile>());
        }

        public static cysalinPayeeGroupDataService GetcysalinPayeeGroupDataService(string pConnectionString, string pProviderName)
        {
            // Each call creates a new repository, so each service holds its own connection.
            return new cysalinPayeeGroupDataService(new cysalinPayeeGroupDataRepository(pConnectionString, pProviderName));
        }
    }
}
