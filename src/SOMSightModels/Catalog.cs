/*
 * Defines translation classification rows with their DTO and a filter by classification name, and
 * CRM queue rows with their DTO. Each DTO repeats its entity's fields one for one.
 */
using System;

namespace SOMSightModels
{
    public class NS_TblTranslationClassification
    {
        public int Id { get; set; }
        public string Classification { get; set; }
        public bool IsActive { get; set; }
    }

    public class TranslationClassificationDTO
    {
        public int Id { get; set; }
        public string Classification { get; set; }
        public bool IsActive { get; set; }
    }

    public class FilterTranslationClassificationDTO
    {
        public string Classification { get; set; }
    }

    public class NS_TblCRMQueue
    {
        /// <summary>
        /// Id is a long, State is a bool per entry, and TypeActivity is a plain int with no enum
        /// tying it to named values here.
        /// </summary>
        public long Id { get; set; }
        public Guid UserId { get; set; }
        public int TypeActivity { get; set; }
        public bool State { get; set; }
        public DateTime EnqueueDate { get; set; }
    }

    public class CRMQueueDTO
    {
        public long Id { get; set; }
        public Guid UserId { get; set; }
        public int TypeActivity { get; set; }
        public bool State { get; set; }
        public DateTime EnqueueDate { get; set; }
    }
}
