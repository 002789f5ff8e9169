/*
 * Property-only class for one answer row. It links an inspection or site survey to a question,
 * with a yes/no flag, comments, an optional expiry date and time taken, plus creation, update and
 * deletion audit fields.
 */
using System;
using System.Text.Json.Serialization;

namespace VelmeTo.shared.Models;

public partial class Inspectionanswers
{
    public int Id { get; set; }

    public int? Configsid { get; set; }

    public int? Inspectionid { get; set; }

    public int? Sitesurveyid { get; set; }

    public int? Questionid { get; set; }

    public sbyte? Isyes { get; set; }

    public string? Comments { get; set; }

    /// <summary>
    /// A date with no time part; the shared DateOnlyJsonConverter writes DateOnly values as
    /// yyyy-MM-dd text.
    /// </summary>
    public DateOnly? Dateexpires { get; set; }

    public int? Timetakenmins { get; set; }

    public DateTime? Timecreated { get; set; }

    public int? Createdbyuserid { get; set; }

    public string? Createdbypcname { get; set; }

    public DateTime? Timeupdated { get; set; }

    public int? Updatedbyuserid { get; set; }

    public string? Updatedbypcname { get; set; }

    public DateTime? Timedeleted { get; set; }

    public int? Deletedbyuserid { get; set; }

    public string? Deletedbypcname { get; set; }

    public int? Createdbycontactid { get; set; }
}
