namespace BravaRex.HardwareAccess
{
    using System.Collections.Generic;
    using BravaRex.Common;
    using BravaRex.HardwareServices;

    /// <summary>
    /// Reads OC mailbox values through the OC mailbox service.
    /// </summary>
    public class OcMailboxAccess : IOcMailboxAccess
    {
        /// <summary>
        /// Reads a domain's OC capabilities: bits 0..7 the highest OC ratio, bit 8 ratio OC supported.
        /// </summary>
        private const byte ReadOcCapabilities = 0x01;

        private const uint RatioOcSupported = 0x100;

        /// <summary>
        /// Reads a domain's current limit (bits 0..10, in 1/4 A).
        /// </summary>
        private const byte ReadIccMax = 0x16;

        private const uint IccMaxMask = 0x7FF;

        /// <summary>
        /// The mailbox domain of each field.
        /// </summary>
        private static readonly Dictionary<MailboxFieldId, byte> FieldDomains = new Dictionary<MailboxFieldId, byte>
        {
            { MailboxFieldId.IccMax1, 0 },
            { MailboxFieldId.IccMax2, 1 },
            { MailboxFieldId.IccMax3, 2 },
            { MailboxFieldId.IccMax5, 4 },
            { MailboxFieldId.IccMax6, 5 }
        };

        private readonly IOcMailboxService mailboxService;

        public OcMailboxAccess(IOcMailboxService mailboxService)
        {
            Contract.Assert(mailboxService != null, "mailboxService must not be null");
            this.mailboxService = mailboxService;
        }

        public bool RatioSupported(MailboxDomain domain)
        {
            return this.mailboxService.ReadMailboxForCompletionCode(ReadOcCapabilities, (byte)domain, 0) == 0
                && (this.mailboxService.ReadMailbox(ReadOcCapabilities, (byte)domain, 0) & RatioOcSupported) != 0;
        }

        public uint ReadMailboxValue(MailboxFieldId field)
        {
            return this.mailboxService.ReadMailbox(ReadIccMax, FieldDomains[field], 0) & IccMaxMask;
        }
    }
}
