/*
 * Defines a temporary user keyed by the Guid UserCode, marked with Key, and a DTO that carries the
 * same three fields unchanged.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace SOMSightModels.Users
{
    public class NS_TblUsersTemp
    {
        [Key]
        public Guid UserCode { get; set; }
        public Guid TenantId { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class TempUserDTO
    {
        public Guid UserCode { get; set; }
        public Guid TenantId { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
