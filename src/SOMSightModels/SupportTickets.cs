/*
 * Models a support ticket as an entity keyed by an integer Id and as a DTO with every other field;
 * the ticket's own identifier is the separate string TickedId.
 */
using System;

namespace SOMSightModels
{
    public class NS_TblSupportTickets
    {
        public int Id { get; set; }
        public string TickedId { get; set; }
        public string TicketMessage { get; set; }
        public Guid CreatedById { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid TenantId { get; set; }
    }

    public class NS_TblSupportTicketsDTO
    {
        public string TickedId { get; set; }
        public string TicketMessage { get; set; }
        public Guid CreatedById { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid TenantId { get; set; }
    }
}
