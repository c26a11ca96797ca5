// Stand-in for the Freshdesk support-desk client (FreshdeskService and its ticket classes). There
// is no support desk here: a ticket is accepted and sent nowhere.
using System;
using System.Collections.Generic;
using System.IO;

namespace Freshdesk
{
    public class CreateTicketInfo
    {
        public string Description { get; set; }
        public string Email { get; set; }
        public int Status { get; set; }
        public int Priority { get; set; }
        public string Subject { get; set; }
    }

    public class CreateTicketOptions
    {
        public string Tags { get; set; }
    }

    public class CreateTicketRequest
    {
        public CreateTicketInfo TicketInfo { get; set; }
        public string CCEmails { get; set; }
        public CreateTicketOptions Options { get; set; }
    }

    public class Attachment
    {
        public Stream Content { get; set; }
        public string FileName { get; set; }
    }

    public class FreshdeskService
    {
        public FreshdeskService(string apiKey, Uri apiUri)
        {
        }

        public void CreateTicket(CreateTicketRequest request)
        {
        }

        public void CreateTicketWithAttachment(CreateTicketRequest request, IEnumerable<Attachment> attachments)
        {
        }
    }
}
