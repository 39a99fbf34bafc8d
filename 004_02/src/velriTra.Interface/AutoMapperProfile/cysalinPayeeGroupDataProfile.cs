using velriTra.Domain;
using velriTra.Domain.DTOs;
using velriTra.Interface.AutoMapperProfile;
using AutoMapper;


namespace velriTra.Interface.AutoMapperProfile
{
    public class cysalinPayeeGroupDataProfile : Profile
    {
        protected override void Configure()
        {
            //entity to dto
            Mapper.CreateMap<cysalinPayeeGroupData, cysalinPayeeGroupDataDTO>();

            Mapper.CreateMap<cysalinPayeeGroupDataDTO, cysalinPayeeGroupData>();
            ;
        }
    }
}
