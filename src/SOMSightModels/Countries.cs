/*
 * Defines countries and their states, with DTOs and a grid filter by country name. Each state
 * points to its country through CountryId and carries an optional CRM id. The DTO Ids are
 * nullable, while the entity Ids are not.
 */
using System;

namespace SOMSightModels
{
    public class NS_TblCountry
    {
        public int Id { get; set; }
        public string CountryName { get; set; }
        /// <summary>The country's id in the CRM.</summary>
        public Guid? CountryCode { get; set; }
        public string Region { get; set; }
    }

    public class CountryDTO
    {
        public int? Id { get; set; }
        public string CountryName { get; set; }
        public Guid? CountryCode { get; set; }
        public string Region { get; set; }
    }

    /// <summary>
    /// CountryId is a plain int link to NS_TblCountry.Id; CRMId is nullable, so a state need not
    /// have a CRM id.
    /// </summary>
    public class NS_TblStates
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int CountryId { get; set; }
        public Guid? CRMId { get; set; }
    }

    public class StatesDTO
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public Guid? CRMId { get; set; }
    }
}

namespace SOMSightModels.Country
{
    public class FilterCountriesGridDTO
    {
        public string CountryName { get; set; }
    }
}
