/*
 * Holds one settings record as a flat set of get/set properties with no logic of its own: account
 * login, screen colours, certificate-status colours, mail server settings, dashboard timings and a
 * group of times. Every value-type property is nullable, so an unset value reads as null rather
 * than zero or a default date, and callers must supply their own fallbacks. Nullable reference
 * checks are switched off, so the string properties carry no null annotations.
 */
#nullable disable
using System;

namespace VelmeTo.shared.Models
{
    public class Configs
    {
        /// <summary>
        /// Plain int, so an unset record has Id zero rather than null.
        /// </summary>
        public int Id { get; set; }
        public string Accountname { get; set; }
        /// <summary>
        /// Stored as a plain string; nothing in this class hashes or protects it.
        /// </summary>
        public string Password { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Colour settings are bare nullable ints with no conversion here, so a caller must handle
        /// null before using any of them.
        /// </summary>
        public int? Backcolor { get; set; }
        public int? Forecolor { get; set; }
        public int? Ucbackcolor { get; set; }
        public int? Ucforecolor { get; set; }
        public int? Buttonforecolor { get; set; }
        public int? Buttonbackcolor { get; set; }
        public DateTime? Timecreated { get; set; }
        public DateTime? Timedeleted { get; set; }
        public DateTime? Timeupdated { get; set; }
        public int? Readonlybackcolor { get; set; }
        public int? Readonlyforecolor { get; set; }
        public int? Textboxbackcolor { get; set; }
        public int? Textboxforecolor { get; set; }
        /// <summary>
        /// A nullable signed byte rather than a bool, so callers test it as a number and must
        /// handle null apart from zero.
        /// </summary>
        public sbyte? Isshowemployer { get; set; }
        public string Taskbarname { get; set; }
        public int? Maxfilesize { get; set; }
        public int? Inerrorbackcolor { get; set; }
        public int? Inerrorforecolor { get; set; }
        public int? Certexpiredforecolor { get; set; }
        public int? Certexpiredbackcolor { get; set; }
        public int? Certexpiringforecolor { get; set; }
        public int? Certexpiringbackcolor { get; set; }
        public int? Certmissingforecolor { get; set; }
        public int? Certmissingbackcolor { get; set; }
        public int? Certgoodforecolor { get; set; }
        public int? Certgoodbackcolor { get; set; }
        /// <summary>
        /// A day count, not a colour, despite sitting among the certificate colour settings.
        /// </summary>
        public int? Numdaysexpiring { get; set; }
        public int? Certnotrequiredforecolor { get; set; }
        public int? Certnotrequiredbackcolor { get; set; }
        public string Emailfrom { get; set; }
        public string Smtpserver { get; set; }
        /// <summary>
        /// Kept as a string, so numeric use needs parsing and a caller must cope with null or
        /// non-numeric text.
        /// </summary>
        public string Smtpport { get; set; }
        /// <summary>
        /// Flag held as a nullable signed byte, like Isshowemployer.
        /// </summary>
        public sbyte? Smtpssl { get; set; }
        public string Smtpusername { get; set; }
        public string Smtppassword { get; set; }
        public string Inductionemailsubject { get; set; }
        public string Inductionemailbody { get; set; }
        public int? Dashboardchartmonths { get; set; }
        public int? Dashboardchartcyclesecs { get; set; }
        public int? Dashboardchartrestartsecs { get; set; }
        public int? Dashboardchartincidenttypescnt { get; set; }
        public int? Tabletmanagementdays { get; set; }
        public int? Tabletappraisaldays { get; set; }
        /// <summary>
        /// Nullable DateTime, so a missing value is null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? Timecheckinstart { get; set; }
        public DateTime? Timecheckinend { get; set; }
        public DateTime? Timeavailrun1 { get; set; }
        public DateTime? Timeavailrun2 { get; set; }
        public DateTime? Timeavailrun3 { get; set; }
        public DateTime? Timeservicestart { get; set; }
        public DateTime? Timeserviceend { get; set; }
        public string Telnooncall { get; set; }
        public DateTime? Timelastcall { get; set; }
        public int? Lwshiftstartdayno { get; set; }
        public DateTime? Timelastlwshiftprocessed { get; set; }
    }
}
