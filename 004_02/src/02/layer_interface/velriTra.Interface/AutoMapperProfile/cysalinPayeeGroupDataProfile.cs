using AutoMapper;
using velriTra.Domain;
using velriTra.Domain.DTOs;

namespace velriTra.Interface.AutoMapperProfile
{
    public class cysalinPayeeGroupDataProfile : Profile
    {
        protected override void Configure()
        {
            Mapper.CreateMap<cysalinPayeeGroupData, cysalinPayeeGroupDataDTO>();
            Mapper.CreateMap<cysalinPayeeGroupDataDTO, cysalinPayeeGroupData>();
        }
    }
}
