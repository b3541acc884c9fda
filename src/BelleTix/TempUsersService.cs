/*
 * Creates a placeholder user row for a tenant. A new Guid becomes the user code, and a DTO with
 * the local time and tenant is mapped to the entity, stored and committed right away. The Guid is
 * returned so the caller can refer to the row.
 */
using System;
using AutoMapper;
using ISOMSightRepositories;
using ISOMSightRepositories.Common;
using IBelleTix.Users;
using SOMSightModels;
using SOMSightModels.Users;

namespace BelleTix
{
    public class TempUsersService:ITempUsersService
    {
        #region Dependencies

        private readonly ITempUsersRepository tempUserRepository;
        protected IUnitOfWork unitOfWork;


        #endregion

        #region Constructor
        public TempUsersService(ITempUsersRepository pTempUsersRepository, IUnitOfWork pUnitOfWork)
        {
            tempUserRepository= pTempUsersRepository;
            unitOfWork = pUnitOfWork;

        }

        #endregion

        public Guid CreateUser(Guid IdTenant)
        {
            Guid guidNewUser = Guid.NewGuid();
            tempUserRepository.CreateUser(Mapper.Map<TempUserDTO, NS_TblUsersTemp>(
               new TempUserDTO
               {
                   CreatedDate = DateTime.Now,
                   UserCode = guidNewUser,
                   TenantId = IdTenant
               }));
            unitOfWork.Commit();
            // Returns the generated UserCode, not any key the database assigns.
            return guidNewUser;

        }
    }
}
