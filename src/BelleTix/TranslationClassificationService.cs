/*
 * Lists, counts, reads, inserts and updates translation classifications, mapping between entities
 * and DTOs with AutoMapper. Filtered listing and counting both build their where clause with
 * BuildPredicate, so a page and its total agree. Inserts and updates map the DTO to an entity and
 * hand it to the repository. They then call CommitAsync on the unit of work so the change is
 * saved.
 */
using AutoMapper;
using ISOMSightRepositories;
using ISOMSightRepositories.Common;
using IBelleTix;
using SOMSightModels;
using SOMSightRepositories.Utils;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace BelleTix
{
    public class TranslationClassificationService : ITranslationClassificationService
    {
        #region Injects and Construct
        private readonly ITranslationClassificationRepository translationClassificationRepository;
        private readonly IUnitOfWork unitOfWork;

        public TranslationClassificationService(ITranslationClassificationRepository pTranslationClassificationRepository,
            IUnitOfWork pUnitOfWork)
        {
            translationClassificationRepository = pTranslationClassificationRepository;
            unitOfWork = pUnitOfWork;
        }
        #endregion

        /// <summary>
        /// Takes no filter, so which rows count as active is decided by the repository.
        /// </summary>
        public async Task<IEnumerable<TranslationClassificationDTO>> GetAllActiveClassifications()
        {
            return Mapper.Map<IEnumerable<NS_TblTranslationClassification>, IEnumerable<TranslationClassificationDTO>>(await translationClassificationRepository.GetAllActiveClassifications());
        }

        /// <summary>
        /// Page number and size go to the repository unchanged, and only the Classification text of
        /// the filter is used.
        /// </summary>
        public async Task<IEnumerable<TranslationClassificationDTO>> GetAllClassifications(FilterTranslationClassificationDTO filterModel, int pageNumber, int pageSize)
        {
            Expression<Func<NS_TblTranslationClassification, bool>> filter = BuildPredicate(filterModel);
            return Mapper.Map<IEnumerable<NS_TblTranslationClassification>, IEnumerable<TranslationClassificationDTO>>(await translationClassificationRepository.GetAllClassificationsAsync(filter, pageNumber, pageSize));
        }

        public async Task<int> GetAllNumberOfItemsAsync(FilterTranslationClassificationDTO filterModel)
        {
            Expression<Func<NS_TblTranslationClassification, bool>> filter = BuildPredicate(filterModel);
            return await translationClassificationRepository.GetAllNumberOfItemsAsync(filter);
        }

        public async Task<TranslationClassificationDTO> GetTranslationClassificationById(int pId)
        {
            return Mapper.Map<NS_TblTranslationClassification, TranslationClassificationDTO>(await translationClassificationRepository.GetTranslationClassificationById(pId));
        }

        /// <summary>
        /// The DTO is mapped to an entity before the repository sees it, so any field without a
        /// mapping rule does not reach the database.
        /// </summary>
        public async Task InsertTranslationClassification(TranslationClassificationDTO translationClassificationDTO)
        {
            await translationClassificationRepository.InsertTranslationClassification(Mapper.Map<TranslationClassificationDTO, NS_TblTranslationClassification>(translationClassificationDTO));
            await unitOfWork.CommitAsync();
        }

        public async Task UpdateTranslationClassification(TranslationClassificationDTO translationClassificationDTO)
        {
            await translationClassificationRepository.UpdateTranslationClassification(Mapper.Map<TranslationClassificationDTO, NS_TblTranslationClassification>(translationClassificationDTO));
            await unitOfWork.CommitAsync();
        }

        /// <summary>
        /// Starts from an always-true predicate, so a null or empty Classification returns every
        /// row. Unlike the tenant filter, no upper-casing is applied, so the text goes to Contains
        /// exactly as typed; "Men" matches "Menu labels".
        /// </summary>
        private Expression<Func<NS_TblTranslationClassification, bool>> BuildPredicate(FilterTranslationClassificationDTO pModel)
        {
            var filter = PredicateBuilder.True<NS_TblTranslationClassification>();
            if (!String.IsNullOrEmpty(pModel.Classification))
            {
                filter = filter.And(x =>
                     x.Classification.Contains(pModel.Classification));
            }

            return filter;
        }
    }
}
