/*
 * Registers AutoMapper mappings both ways between cysalinPayeeGroupData and
 * cysalinPayeeGroupDataDTO, matching members by name.
 */
using velriTra.Domain;
using velriTra.Domain.DTOs;
using AutoMapper;


namespace velriTra.Interface.AutoMapperProfile
{
    public class cysalinPayeeGroupDataProfile : Profile
    {
        public cysalinPayeeGroupDataProfile()
        {
            //entity to dto
            CreateMap<cysalinPayeeGroupData, cysalinPayeeGroupDataDTO>();

            // A separate reverse map is needed because each CreateMap covers only one direction;
            // it lets DTOs become entities.
            CreateMap<cysalinPayeeGroupDataDTO, cysalinPayeeGroupData>();
        }
    }
}
